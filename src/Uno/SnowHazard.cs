/*
 * On collision with a Player-tagged object, sends a "Crash" event to that player's state machine.
 */
using Uno.Snow;
using UnityEngine;

namespace Uno
{
    public class SnowHazard : MonoBehaviour
    {
        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                // Relies on the Player-tagged object carrying a Snow.PlayerController.
                collision.gameObject.GetComponent<Snow.PlayerController>().stateMachine.HandleEvent("Crash");
            }
        }
    }
}
