using UnityEngine;

public class Comet : MonoBehaviour {

    // Whether the comet has moved or not.
    private bool    m_Move;

    // Whether to move the comet.
    public bool     MoveComet { 
        get { return m_Move; }
        // Any assignment activates the object; the value decides whether it moves.
        set { gameObject.SetActive(true); m_Move = value; } 
    }

    // Awake runs when the comet is created, before CometTrigger starts its flight
    void Awake() {
        MoveComet = false;
    }

    // Update is called once per frame
    void Update() {

        if (MoveComet) {
            // Moves 25 units per second along its own forward.
            this.transform.position += this.transform.forward * 25.0f * Time.deltaTime;
        }
    }

    // Draw some Gizmos
    private void OnDrawGizmos() {
        Gizmos.DrawRay(this.transform.position, this.transform.forward * 100);
    }
}
