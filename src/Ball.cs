/*
 * Starts the ball moving with an impulse and then, every frame, rescales its velocity so its speed
 * stays between minVelocity and maxVelocity. The direction is kept; a ball at rest has no
 * direction and stays at rest.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    Vector3 v = new Vector3(10.0f, 0.0f, 0.0f);

    [SerializeField]
    [Range(0, 50)]
    public float thrust = 1.0f;

    [SerializeField]
    [Range(0, 50)] 
    public float minVelocity = 25.0f;
    
    [SerializeField]
    [Range(0, 50)] 
    public float maxVelocity = 50.0f;

    public Vector3 initialImpulse;
    float currentSpeed;

    Rigidbody rb;

    // Start is called before the first frame update
    void Start() {
        rb = GetComponent<Rigidbody>();

        rb.AddForce(initialImpulse, ForceMode.Impulse);

        // Start resets both limits to 25 and 50, replacing any values set in the inspector.
        minVelocity = 25.0f;

        maxVelocity = 50.0f;
    }

    // Update is called once per frame
    void Update() {
        Vector3 velocityCache = rb.velocity;

        float speed = velocityCache.magnitude;

        // For example, a velocity of (10,0,0) has speed 10 and becomes (25,0,0).
        if (speed < minVelocity)  {
            rb.velocity = velocityCache.normalized * minVelocity;
        }

        if (speed > maxVelocity)  {
            rb.velocity = velocityCache.normalized * maxVelocity;
        }
    }

    void OnCollisionEnter(Collision col) {
    }
}
