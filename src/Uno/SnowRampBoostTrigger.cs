/*
 * Sets the player's ramp-boost flag while a Player-tagged collider is inside this trigger and
 * clears it on exit.
 */
using Uno.Snow;
using UnityEngine;

namespace Uno
{
    public class SnowRampBoostTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                // The flag is a single bool, so with overlapping boost triggers, leaving one
                // clears it even while inside another.
                other.gameObject.GetComponent<Snow.PlayerController>().onRampBoost = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.gameObject.GetComponent<Snow.PlayerController>().onRampBoost = false;
            }
        }
    }
}
