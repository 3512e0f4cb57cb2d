using UnityEngine;

// Used to determine if the comet should spawn in this gameplay session or not.
public class CometTrigger : MonoBehaviour {

    // Where the comet will spawn.
    [SerializeField] private GameObject  m_SpawnPointComet;

    // Reference to the comet object
    [SerializeField] private GameObject  m_CometObject;
    
    // Start is called before the first frame update
    void Start(){
    
    }

    // Update is called once per frame
    void Update() {
    
    }

    /// <summary>
    /// Each trigger entry rolls once. Every success spawns another comet, so repeated entries can
    /// spawn several.
    /// </summary>
    private void OnTriggerEnter() {
        // If lucky,
        if (Random.Range(0.0f, 1.0f) < 0.5f) {

            GameObject comet = Instantiate(m_CometObject, m_SpawnPointComet.transform.position, m_SpawnPointComet.transform.rotation);

            // Setting MoveComet activates the instance and starts its flight.
            comet.GetComponent<Comet>().MoveComet = true;
        }
    }
}
