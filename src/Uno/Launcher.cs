/*
 * Projectile weapon built on Weapon. Fire checks ammo, spawns the projectile prefab ahead of the
 * main origin and also ahead of the extra origin if one is set, gives each its launch velocity and
 * attacker, and spends ammo. FireProjectile and FireProjectile2 launch an already spawned munition
 * from the main or extra origin and are shared with subclasses.
 */
using System.Collections;
using UnityEngine;

namespace Uno {
    public class Launcher : Weapon {
        [Header("Projectile")]
        [SerializeField] protected Munition m_projectilePrefab;
        [SerializeField] protected float m_fireSpeed;
        [SerializeField] protected Transform m_muzzleFlash;
        [SerializeField] protected float m_muzzleFlashTime;
        [SerializeField] protected float m_ammoRequirement;

        /// <summary>
        /// Matches the velocity that FireProjectile gives a projectile launched from the main
        /// origin.
        /// </summary>
        public Vector3 InitialVelocity => m_origin.forward * m_fireSpeed;

        protected override void Fire() {
            // Without enough ammo the call goes to Fail instead of base.Fire.
            if (ammoLevel >= m_ammoRequirement) {
                Vector3 spawnPosition = m_origin.position + m_origin.forward * m_spawnDistance;

                // The extra projectile costs no ammo; only the main shot subtracts the
                // requirement.
                if (m_extraOrigin != null) {
                    Vector3 spawnPositio2 = m_extraOrigin.position + m_extraOrigin.forward * m_spawnDistance;
                    Munition instance2 = Instantiate(m_projectilePrefab, spawnPositio2, m_extraOrigin.rotation);
                    FireProjectile2(instance2);
                }

                Munition instance1 = Instantiate(m_projectilePrefab, spawnPosition, m_origin.rotation);
                instance1.attacker = gameObject;
                m_ammoLevel -= m_ammoRequirement;
                FireProjectile(instance1);
                base.Fire();
            } else {
                base.Fail();
            }
        }
        protected void FireProjectile(Munition munition) {
            if (m_muzzleFlash) {
                StartCoroutine(cPlayMuzzleFlash());
            }

            // A munition without a Rigidbody still gets its attacker but keeps whatever velocity
            // it has.
            Rigidbody rigidbody = munition.GetComponent<Rigidbody>();
            if (rigidbody != null) {

                rigidbody.velocity = m_origin.forward * m_fireSpeed;
            }

            // This replaces the self default that Munition sets in Awake, which has already run
            // during Instantiate.
            munition.attacker = gameObject;
        }

        protected void FireProjectile2(Munition munition) {
            if (m_muzzleFlash) {
                StartCoroutine(cPlayMuzzleFlash());
            }

            Rigidbody rigidbody = munition.GetComponent<Rigidbody>();
            if (rigidbody != null) {

                rigidbody.velocity = m_extraOrigin.forward * m_fireSpeed;
            }

            munition.attacker = gameObject;
        }

        IEnumerator cPlayMuzzleFlash() {
            m_muzzleFlash.gameObject.SetActive(true);
            yield return new WaitForSeconds(m_muzzleFlashTime);
            m_muzzleFlash.gameObject.SetActive(false);
        }

        /// <summary>
        /// Skips the ammo check, the ammo cost, the extra origin and base.Fire.
        /// </summary>
        public void ForceShoot() {
            FireProjectile(Instantiate(m_projectilePrefab, m_origin.position + m_origin.forward * m_spawnDistance, m_origin.rotation));
        }
    }
}
