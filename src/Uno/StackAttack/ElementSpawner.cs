/*
 * Spawn point that holds one element at a time. Spawn creates a piece at the spawner's position
 * and rotation and marks the spawner occupied, and the spawner turns vacant again when that same
 * piece leaves its trigger.
 */
using UnityEngine;

namespace Uno.StackAttack
{
    public class ElementSpawner : MonoBehaviour
    {
        public enum eState
        {
            VACANT,
            OCCUPIED,
        }

        public eState state
        {
            get;
            set;
        }

        private Element m_element = null;

        private void Awake()
        {
            state = eState.VACANT;

        }

        public void Spawn( Element prefab, Transform parent )
        {
            state       = eState.OCCUPIED;
            m_element   = Instantiate( prefab, transform.position, transform.rotation );
            m_element.transform.parent = parent;
        }

        /// <summary>
        /// Other pieces passing through are ignored, so only the spawned piece frees the slot.
        /// </summary>
        private void OnTriggerExit( Collider collider )
        {
            Element element = collider.gameObject.GetComponent<Element>();

            if( element != null && element == m_element )
            {
                state = eState.VACANT;
                m_element = null;
            }
        }
    }
}
