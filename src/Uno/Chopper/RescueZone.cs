/*
 * When an object tagged Player enters this trigger, calls DropOff on a LadderController found on
 * that object or its children, if it has one.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class RescueZone : MonoBehaviour
    {
        private void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.tag == "Player")
            {
                if (collider.gameObject.GetComponentInChildren<LadderController>() != null)
                    collider.gameObject.GetComponentInChildren<LadderController>().DropOff();
            }
        }
    }
}
