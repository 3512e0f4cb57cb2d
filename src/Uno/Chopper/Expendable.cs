/*
 * On death, loosens the owner's physical parts. It sets the owner's Rigidbody kinematic or not,
 * unparents every child Rigidbody with its own kinematic setting, and, when m_destroy is set,
 * destroys the owner after m_destroyLifetime seconds.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Expendable : Object
    {
        [SerializeField] private bool m_destroy = true;
        [SerializeField, Range(0.0f, 5.0f)] private float m_destroyLifetime = 0;
        [SerializeField] private bool m_kinematic;
        [SerializeField] private bool m_childrenKinematic;

        protected override void Start()
        {
            base.Start();
        }

        public override void DeathEvent()
        {
            base.DeathEvent();
            GetComponent<Rigidbody>().isKinematic = m_kinematic;

            // detach/unlink/free all children
            Rigidbody[] children = GetComponentsInChildren<Rigidbody>(); // index 0 always owner

            for (int i = 1; i < children.Length; i++) // don't include owner
            {
                // Unparenting happens before the Destroy call below, so the freed parts survive
                // when the owner and its hierarchy are removed.
                children[i].transform.parent = null;
                children[i].isKinematic = m_childrenKinematic;
            }

            if (m_destroy)
            {
                Destroy(gameObject, m_destroyLifetime);
            }
        }
    }
}
