using UnityEngine;

// Used to oscillate the game object holding it.
public class OscillateRings : MonoBehaviour {

    // How far to oscillate the object
    [SerializeField] private Vector3    m_MoveDirection;

    // Which direction to start it off in. Also used for the whole phase rotation
    [SerializeField] private int        m_StartingPhaseDeg;

    // The phase rotation in Degrees
    private int     phaseDeg;

    // Start is called before the first frame update
    void Start() {

        phaseDeg = m_StartingPhaseDeg;
    }

    // Update is called once per frame
    void Update() {
        // Convert from degrees to radians
        const float toRadians = Mathf.PI / 180;

        // The phase advances one degree per frame, not per second. At 60 fps a full cycle takes 6
        // seconds.
        phaseDeg += 1;


        // Clamp, so resetting at 360
        if(phaseDeg > 360) {
            // Wrapping to 0 is seamless, because sin of 360 and of 0 are both 0.
            phaseDeg = 0;
        }

        // The sine is added as a step rather than set as an offset. Steps cancel over a cycle, so
        // the object returns to its start.
        transform.position += transform.right * m_MoveDirection.x * Mathf.Sin(toRadians * phaseDeg);
        transform.position += transform.up * m_MoveDirection.y * Mathf.Sin(toRadians * phaseDeg);
        transform.position += transform.forward * m_MoveDirection.z * Mathf.Sin(toRadians * phaseDeg);
    }
}
