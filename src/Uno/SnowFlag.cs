/*
 * When a Player-tagged object collides, turns off one collider, so later contacts pass through.
 */
using UnityEngine;

namespace Uno
{
    public class SnowFlag : MonoBehaviour
    {
        private Collider m_collider;

        private void Awake()
        {
            // GetComponentInChildren checks this object before its children.
            m_collider = GetComponentInChildren<Collider>();
        }

        private void OnCollisionEnter(Collision other)
        {
            if (other.gameObject.tag == "Player")
            {
                m_collider.enabled = false;
            }
        }
    }
}
