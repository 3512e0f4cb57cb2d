using UnityEngine;

public class MeteorRevolution : MonoBehaviour {

    // The planet it revolves around
    [SerializeField] private GameObject   m_ParentPlanet;
    [SerializeField] private float        m_GravityAcceleration = 30.0f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        Vector3 vecX = transform.position - m_ParentPlanet.transform.position;

        // Forward is perpendicular to the radius and up points away from the planet, so moving
        // forward circles it.
        this.transform.rotation = Quaternion.LookRotation( Vector3.Cross( vecX, -this.transform.right ), vecX );

        // m_GravityAcceleration is used as a constant speed in units per second.
        this.transform.position += this.transform.forward * m_GravityAcceleration * Time.deltaTime;
    }

    // If they hit the player, simply destroy the meteor
    private void OnTriggerEnter(Collider col) {
        if(col.gameObject.tag == "Player") {
            Destroy(this.gameObject);
        }
    }
}
