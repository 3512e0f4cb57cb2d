/*
 * Applies an area hit at the moment it is created. Start finds colliders in m_damageMask within
 * m_radius, pushes their rigidbodies outward, and moves any child tagged "Impact" to this point.
 * It then damages their Health, scaled by distance when splash damage is on. GetImpactSurface
 * selects the effect entry for a surface name.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Impact : MonoBehaviour
    {
        public enum eSurfaceID
        {
            DIRT,
            METAL,
            ROCK,
            WOOD
        }

        [System.Serializable]
        public class SurfaceInfo
        {
            public eSurfaceID surfaceID;
            public GameObject prefab;
        }

        [SerializeField, Range(0.0f, 500.0f)] private float m_damage = 100.0f;
        [SerializeField, Range(0.0f, 2000.0f)] private float m_force = 1000.0f;
        [SerializeField, Range(0.0f, 20.0f)] private float m_radius = 5.0f;
        [SerializeField] private LayerMask m_damageMask;
        [SerializeField] private bool m_splashDamage = true;
        [SerializeField, Range(0.0f, 10.0f)] private float m_upModifier;
        private void Start()
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, m_radius, m_damageMask);
            // Work is done per collider, so a Health on a GameObject with several overlapping
            // colliders is damaged once per collider. A Health on a parent of the collider's
            // object is not found.
            foreach (Collider c in colliders)
            {
                GameObject child = c.gameObject;
                Rigidbody r = child.GetComponent<Rigidbody>();

                if (r != null)
                {
                    r.AddExplosionForce(m_force, transform.position, m_radius, m_upModifier);
                }

                foreach (Transform t in child.transform)
                {
                    if (t.CompareTag("Impact"))
                    {
                        t.transform.position = transform.position;
                        t.transform.rotation = transform.rotation;
                    }
                }

                if (m_damage != 0)
                {
                    Health health = child.GetComponent<Health>();
                    if (health != null)
                    {
                        float damage = m_splashDamage ?
                            CalculateDamage(child.transform.position)
                          : m_damage;

                        health.DamageTaken(damage);
                    }
                }
            }
        }

        /// <summary>
        /// Damage falls off linearly from the centre, with a floor of 10. With radius 5 and damage
        /// 100, a target 2 units away takes (1 - 2/5) * 100 = 60, and one 4.8 away would take 4 but
        /// gets 10. Distance uses the target's transform, which can lie outside the sphere its
        /// collider touched; the negative result is then raised to 10.
        /// </summary>
        private float CalculateDamage(Vector3 targetPosition)
        {
            Vector3 distance = targetPosition - transform.position;
            float magnitude = distance.magnitude;
            float damage = ((1 - magnitude / m_radius) * m_damage);
            damage = Mathf.Max(10.0f, damage);
            return damage;
        }

        /// <summary>
        /// A name that fails to parse falls back to DIRT. If no entry matches, the first entry is
        /// returned, and an empty array gives null.
        /// </summary>
        public static SurfaceInfo GetImpactSurface(string surfaceName, SurfaceInfo[] surfaces)
        {
            SurfaceInfo surface = null;

            Impact.eSurfaceID id;
            if (!Data.ParseStringToEnum(surfaceName, out id))
            {
                id = Impact.eSurfaceID.DIRT;
            }

            for (int i = 0; i < surfaces.Length; i++)
            {
                if (id == surfaces[i].surfaceID)
                {
                    surface = surfaces[i];
                    break;
                }
            }

            //default to the first one entered
            if (surface == null && surfaces.Length > 0)
            {
                surface = surfaces[0];
            }

            return surface;
        }

        private void OnDrawGizmos()
        {

        }
    }
}
