/*
 * When this object touches something that passes its tag filter, it removes itself after a delay,
 * acts once, and then disables itself. The collision and trigger handlers apply the same rules. If
 * a Health component is present, removal goes through Health.Destroy, after passing along a
 * Munition's attacker. Otherwise a plain delayed Destroy is used.
 */
using UnityEngine;

namespace Uno
{
    [RequireComponent(typeof(Collider))]
    public class DestroyOnCollide : MonoBehaviour
    {
        [SerializeField]
        protected float m_delay;
        [SerializeField]
        protected string m_callerTag;
        [SerializeField]
        protected bool m_excludeCaller;
        [SerializeField]
        protected bool m_startEnabled = true;

        private void Start()
        {
            // A disabled component still receives collision callbacks, so each handler checks
            // enabled itself.
            enabled = m_startEnabled;
        }

        private void OnCollisionEnter(Collision col)
        {
            if (enabled == false)
            {
                return;
            }

            GameObject other = col.gameObject;

            // A player munition touching the player is ignored.
            if (other.CompareTag("Player") && CompareTag("PlayerMunition"))
            {
                Debug.Log("DestroyOnCollide: Avoided player collider... probably?");
                return;
            }

            // An empty tag matches everything. Otherwise m_excludeCaller flips the match: with tag
            // "Enemy" and exclude false, only Enemy objects count; with exclude true, everything
            // except Enemy does.
            if (m_callerTag == "" || (m_callerTag == other.tag) != m_excludeCaller)
            {
                DestroySelf(other);
                // Disabling here stops later contacts during the delay from starting a second
                // removal.
                enabled = false;
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            if (enabled == false)
            {
                return;
            }

            GameObject other = col.gameObject;

            if (other.CompareTag("Player") && CompareTag("PlayerMunition"))
            {
                return;
            }

            if (m_callerTag == "" || (m_callerTag == other.tag) != m_excludeCaller)
            {
                DestroySelf(other);
                enabled = false;
            }
        }

        private void DestroySelf(GameObject other)
        {
            Health health = gameObject.GetComponent<Health>();
            if (health)
            {
                if (TryGetComponent(out Munition munition))
                {
                    // Hands the projectile's firing owner to Health before destruction.
                    health.SetAttacker(munition.attacker);
                }
                health.Destroy(m_delay, other);
            }
            else
            {
                Destroy(gameObject, m_delay);
            }
        }
    }
}
