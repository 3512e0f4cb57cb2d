/*
 * Overrides the global physics gravity while this component exists: Start saves the current
 * gravity and applies the serialized vector, and OnDestroy puts the saved value back.
 */
using UnityEngine;

namespace CustomLorvavioScript
{
    public class ChangeInGravity : MonoBehaviour
    {
        [SerializeField]
        private Vector3 newGravity;

        private Vector3 oldGravity;

        private void OnDestroy()
        {
            Physics.gravity = oldGravity;
        }

        void Start()
        {
            oldGravity = Physics.gravity;
            Physics.gravity = newGravity;
        }
    }
}
