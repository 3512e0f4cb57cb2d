/*
 * Sets the player's on-ramp flag while a Player-tagged collider is inside this trigger and clears
 * it on exit.
 */
using Uno.Snow;
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
    public class SnowRampTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                // The flag is a single bool, so with overlapping ramp triggers, leaving one clears
                // it even while inside another.
                other.gameObject.GetComponent<Snow.PlayerController>().onRamp = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.gameObject.GetComponent<Snow.PlayerController>().onRamp = false;
            }
        }
    }
}
