/*
 * Swaps an intact model for a destroyed one when its owner dies. Start hides the destruction
 * object's renderer and collider. DeathEvent hides the source's renderer and every collider on it.
 * It then either spawns a copy of the destruction object as a child of this transform, or reveals
 * the placed destruction object where it stands.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Destruction : Object
    {
        [SerializeField] private GameObject m_source;
        [SerializeField] private GameObject m_destruction;
        [SerializeField] private bool m_enableCollision = true;
        [SerializeField] private bool m_createDestruction;

        private void Awake()
        {

        }

        protected override void Start()
        {
            m_destruction.GetComponent<Renderer>().enabled = false;
            m_destruction.GetComponent<Collider>().enabled = false;
        }

        public override void DeathEvent()
        {
            base.DeathEvent();

            if (m_source != null)
            {
                m_source.GetComponent<Renderer>().enabled = false;
                Collider[] colliders = m_source.GetComponents<Collider>();
                foreach (Collider c in colliders)
                {
                    c.enabled = false;
                }
            }

            // When copying, the placed original stays hidden and only the copy's first Collider
            // follows m_enableCollision. The other branch turns on every collider on the placed
            // object, and only when m_enableCollision is set.
            if (m_createDestruction)
            {
                GameObject debris = Instantiate(m_destruction, transform);
                // The copy carries over the renderer state Start disabled on the original, so it
                // has to be switched back on here.
                debris.GetComponent<Renderer>().enabled = true;
                debris.GetComponent<Collider>().enabled = m_enableCollision;
            }
            else
            {
                if (m_destruction != null)
                {
                    m_destruction.GetComponent<Renderer>().enabled = true;
                    if (m_enableCollision)
                    {
                        Collider[] colliders = m_destruction.GetComponents<Collider>();
                        foreach (Collider c in colliders)
                        {
                            c.enabled = true;
                        }
                    }
                }
            }
        }
    }
}
