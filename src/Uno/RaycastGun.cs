/*
 * Hitscan weapon: each Fire runs base Fire, shows the muzzle flash, and sphere-casts from the
 * origin along its forward. On a hit it spawns the reaction munition and a hit effect at the hit
 * point; a miss spawns nothing.
 */
using System.Collections;
using UnityEngine;

namespace Uno {
	public class RaycastGun : Weapon {

        [Header("Raycast")]
        [SerializeField] float m_range;
        [SerializeField] LayerMask m_layerMask;
        [SerializeField] float m_castRadius;

        [Header("Reaction")]
        [SerializeField] Munition m_munition;

        [Header("Effects")]
        [SerializeField] GameObject m_hitEffect;
        [SerializeField] Transform m_muzzleFlash;
        [SerializeField] float m_muzzleFlashTime;

        protected override void Fire() {
            base.Fire();

            StartCoroutine(cPlayMuzzleFlash());

            RaycastHit hitInfo;

            // Find what was hit
            if (Physics.SphereCast(new Ray(m_origin.position, m_origin.forward), m_castRadius, out hitInfo, m_range, m_layerMask)) {
                // The spawned Munition deals the damage through its own trigger or collision
                // handling at the hit point, rotated like the gun.
                Instantiate(m_munition, hitInfo.point, transform.rotation);

                // The effect's forward points along the surface normal, away from the surface that
                // was hit.
                GameObject hitEffect = Instantiate(m_hitEffect, hitInfo.point, Quaternion.LookRotation(hitInfo.normal));
            }
        }

        IEnumerator cPlayMuzzleFlash() {
            m_muzzleFlash.gameObject.SetActive(true);
            yield return new WaitForSeconds(m_muzzleFlashTime);
            m_muzzleFlash.gameObject.SetActive(false);
        }
    }
}
