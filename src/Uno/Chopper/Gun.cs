/*
 * Turret that points its whole transform at a position with Aim, and with Fire launches a
 * projectile from the muzzle. Fire jitters the aim point, spawns an optional muzzle effect facing
 * the shot, and gives the projectile a launch velocity solved under gravity.
 */
using UnityEngine;

namespace Uno.Chopper
{

    public class Gun: MonoBehaviour
    {
        [SerializeField] private GameObject m_muzzle;
        [SerializeField] private GameObject m_emission;
        [SerializeField] private GameObject m_projectile;
        [SerializeField, Range(0.0f, 5.0f)] private float m_varianceRadius = 0.1f;

        public void Aim(Vector3 target)
        {
            Quaternion orientation;
            Vector3 origin = transform.position;
            Vector3 delta = target - origin;
            orientation = Quaternion.LookRotation(delta.normalized);
            transform.rotation = orientation;
        }

        public void Fire(Vector3 target)
        {
            Vector3 origin = m_muzzle.transform.position;
            // onUnitSphere returns a unit-length direction, so the aim point moves by exactly
            // m_varianceRadius (0.1 units by default) in a random direction.
            target += Random.onUnitSphere * m_varianceRadius;

            Vector3 delta = target - origin;
            Quaternion orientation = Quaternion.LookRotation(delta.normalized);

            if(m_emission != null)
            {
                Instantiate(m_emission, origin, orientation);
            }

            //projectile ignores dir of when created.
            GameObject child = Instantiate(m_projectile, origin, orientation);
            // Speed comes from the projectile prefab, and results[0] is used as the launch
            // velocity. ForceMode.VelocityChange adds it directly, regardless of mass.
            Vector3[] results = Uno.Projectile.HitTargetBySpeed(origin, target, Physics.gravity, child.GetComponent<Projectile>().velocity);
            child.GetComponent<Rigidbody>().AddForce(results[0], ForceMode.VelocityChange);
        }
    }
}
