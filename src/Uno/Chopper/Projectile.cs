/*
 * Projectile that ends on its first valid hit or when its lifetime runs out. Hits come from
 * trigger or collision callbacks, or, when m_useRaycast is set, from a linecast between physics
 * steps. Each hit spawns an impact prefab chosen by the hit collider's physics material. Exit then
 * stops physics and either destroys the object or enables its ParticleSystemTransient, and the
 * cleared active flag blocks later impacts.
 */
using UnityEngine;

namespace Uno.Chopper
{

    public class Projectile: MonoBehaviour
    {
        [SerializeField] private Impact.SurfaceInfo[] m_impacts;

        [SerializeField] private LayerMask m_hitLayerMask;
        [SerializeField, Range(0.0f, 100.0f)] private float m_velocity = 10.0f;
        [SerializeField, Range(0.0f, 20.0f)] private float m_lifetime = 2.0f;
        [SerializeField] private string m_excludeDamageTag;

        [SerializeField] private bool m_useRaycast;
        [SerializeField] private bool m_impactAtLifetime;
        [SerializeField] private bool m_useImpactNormal;
        [SerializeField, Range(0.0f, 500.0f)] private float m_impactOffset;

        private Rigidbody m_rigidbody;
        private float m_timer;

        private Vector3 m_prevPosition = Vector3.zero;

        public bool active { get; set; }

        /// <summary>
        /// Gun reads this to solve the launch velocity, so the prefab's value sets the shot's
        /// speed.
        /// </summary>
        public float velocity { get { return m_velocity; } }

        private void Awake()
        {
            active = true;
            m_timer = m_lifetime;
        }

        private void Start()
        {
            m_rigidbody = GetComponent<Rigidbody>();
            m_prevPosition = transform.position;
        }

        private void Update()
        {
            m_timer -= Time.deltaTime;

            // The active check keeps a projectile that has already exited from creating a lifetime
            // impact. A lifetime impact faces the flight direction at expiry.
            if (m_timer <= 0 && active)
            {
                if (m_impactAtLifetime)
                {
                    CreateImpact(null, transform.position, m_rigidbody.velocity.normalized);
                }
                Exit();
            }
        }

        private void FixedUpdate()
        {
            Vector3 vel = m_rigidbody.velocity;
            if (vel.magnitude != 0)
            {
                transform.rotation = Quaternion.LookRotation(vel.normalized);
            }

            if (m_useRaycast)
            {
                RaycastHit hit;
                // Linecasting from the previous step's position catches thin colliders that a fast
                // projectile would otherwise skip between two physics steps.
                if (Physics.Linecast(m_prevPosition, transform.position, out hit, m_hitLayerMask))
                {
                    if (hit.collider.gameObject.tag != m_excludeDamageTag)
                    {
                        CreateImpact(hit.collider.material, hit.point, hit.normal);
                        Exit();
                    }
                }

                Color color = hit.collider != null ? Color.white : Color.red;
                Debug.DrawLine(m_prevPosition, transform.position, color, 0.5f);
            }


            m_prevPosition = transform.position;
        }

        void Exit()
        {
            active = false; // set it, so no more collsion detection will be made
            m_rigidbody.detectCollisions = false;
            m_rigidbody.isKinematic = true;

            // When a ParticleSystemTransient is present, the object is not destroyed here; that
            // component is enabled instead.
            ParticleSystemTransient trans = GetComponent<ParticleSystemTransient>();
            if (trans)
            {
                trans.enabled = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void CreateImpact(PhysicMaterial physicsMaterial, Vector3 point, Vector3 normal)
        {
            Quaternion rot = m_useImpactNormal ? Quaternion.LookRotation(normal) : Quaternion.identity;
            // The offset lies along the rotation's up axis. With m_useImpactNormal off the
            // rotation is identity, so an offset of 0.5 places the effect 0.5 units up world Y.
            Vector3 offset = rot * new Vector3(0, m_impactOffset, 0);
            Vector3 position = point + offset;

            // Unity names instanced materials with an " (Instance)" suffix, which is stripped so
            // the name can match an eSurfaceID.
            string surfaceName = physicsMaterial != null ? physicsMaterial.name.Replace(" (Instance)", "") : "";
            Impact.SurfaceInfo info = Impact.GetImpactSurface(surfaceName, m_impacts);
            GameObject child = Instantiate(info.prefab, position, rot);
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (active && collider.gameObject.tag != m_excludeDamageTag)
            {
                Vector3 dirToHit = m_rigidbody.velocity.normalized * -1;
                // The hit point is estimated by probing 2 units back along the flight path and
                // taking the nearest point on the collider's bounds; the reversed flight direction
                // serves as the normal.
                Vector3 point = collider.ClosestPointOnBounds(transform.position + dirToHit * 2);
                CreateImpact(collider.material, point, dirToHit);
                Exit();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (active)
            {
                int count = collision.contacts.Length;
                for (int i = 0; i < count; i++)
                {
                    ContactPoint contact = collision.contacts[i];
                    if (contact.otherCollider.gameObject.tag != m_excludeDamageTag)
                    {
                        // Only the first contact whose collider lacks the excluded tag produces an
                        // impact; the break stops any further ones.
                        CreateImpact(contact.otherCollider.material, contact.point, contact.normal);
                        Exit();
                        break;
                    }
                }
            }
        }
    }
}
