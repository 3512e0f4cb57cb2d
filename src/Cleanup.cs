using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Uno;

//Destroys the ball when it gets too far away from the board
public class Cleanup : MonoBehaviour
{
    // Publicly exposed variables
    [SerializeField]
    protected float m_KillDistance = -50f;

    // Update is called once per frame
    void Update()
    {
     

        // The fixed -25 threshold is used; m_KillDistance is not read.
        if (transform.position.z <= -25f)
        {
            Destroy(gameObject);
        }
    }
}
