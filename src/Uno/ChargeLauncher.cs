/*
 * Extends Launcher with a hold-to-charge shot. While the shot charges, an orb and particles appear
 * once the minimum charge time has passed, and the orb grows with charge progress. On release, the
 * time held picks a full charged shot, a normal shot or no shot. A chosen munition is spawned at
 * both the main and the extra origin and fired.
 */
using UnityEngine;

namespace Uno {
    public class ChargeLauncher : Launcher {

        [Header("Charged Projectile")]
        [SerializeField] Munition m_chargedProjectilePrefab;
        [SerializeField] float m_minChargeTime;
        [SerializeField] float m_timeToCharge;
        [SerializeField] ParticleSystem m_chargeParticles;
        [SerializeField] Transform m_chargeOrb;
        [SerializeField] float m_minOrbScale;
        [SerializeField] float m_maxOrbScale;
        [SerializeField] string m_chargeSound;
        [SerializeField] string m_chargedFireSound;
        [SerializeField] float m_chargedAmmoRequirement;
        [SerializeField] public TiltFive.PlayerIndex playerNumber;
        bool alternator;
        /// <summary>
        /// Progress from the minimum to the full charge time, clamped to 0..1; e.g. min 0.2 s, full
        /// 1.2 s and 0.7 s held gives (0.7 - 0.2) / 1.0 = 0.5.
        /// </summary>
        public float charge => Mathf.Clamp01((m_chargedTime - m_minChargeTime) / (m_timeToCharge - m_minChargeTime));

        public override void StartCharge() {
            base.StartCharge();
        }

        public override void Charge() {
            // Nothing here runs, base.Charge included, unless ammo is strictly above the charged
            // shot's requirement.
            if (ammoLevel > m_chargedAmmoRequirement) {
                base.Charge();

                if (m_chargedTime > m_minChargeTime) {
                    // The orb's active state records whether the charge effects have started, so
                    // the particles and charge sound start only once per charge.
                    if (!m_chargeOrb.gameObject.activeSelf) {
                        m_chargeParticles.gameObject.SetActive(true);
                        m_chargeParticles.Play();
                        AudioManager.Instance.PlaySound(m_chargeSound);

                        m_chargeOrb.gameObject.SetActive(true);
                    }

                    // Orb scale follows charge linearly; e.g. min 0.5 and max 1.5 at charge 0.5
                    // give a scale of 1.0.
                    m_chargeOrb.transform.localScale = Vector3.one * Mathf.Lerp(m_minOrbScale, m_maxOrbScale, charge);
                }
            }
        }

        public override void ReleaseCharge() {

            // Effects and the charge sound are stopped before the time checks, so they end even
            // when the release fires nothing.
            m_chargeParticles.Stop();
            m_chargeParticles.gameObject.SetActive(false);
            m_chargeOrb.gameObject.SetActive(false);

            AudioManager.Instance.StopSound(m_chargeSound);

            Munition munition = null;
            float ammoRequirement;
            string fireSound;
            string fireAnimation;

            // Held past the full charge time picks the charged munition; held between the minimum
            // and full time picks the normal one; otherwise the method returns without firing and
            // without calling base.ReleaseCharge.
            if (m_chargedTime > m_timeToCharge) {
                munition = m_chargedProjectilePrefab;
                ammoRequirement = m_chargedAmmoRequirement;
                fireSound = m_chargedFireSound;
                fireAnimation = "FireCharged";
            } else if (m_chargedTime > m_minChargeTime) {
                munition = m_projectilePrefab;
                ammoRequirement = m_ammoRequirement;
                fireSound = m_fireSound;
                fireAnimation = "Fire";
            } else {
                return;
            }

            // Fires only when a munition was chosen and ammo meets the normal shot's requirement.
            if (munition && ammoLevel >= m_ammoRequirement) {
                AudioManager.Instance.PlaySound(fireSound);

                if (m_animator) {
                    m_animator.SetTrigger(fireAnimation);
                }

                // Two instances spawn, one at each origin with that origin's pose, and ammo is
                // reduced once for the pair.
                Munition instance = Instantiate(munition, m_origin.position, m_origin.rotation);
                Munition instance2 = Instantiate(munition, m_extraOrigin.position, m_extraOrigin.rotation);

                m_ammoLevel -= ammoRequirement;
                FireProjectile(instance);
                FireProjectile2(instance2);

                // base.ReleaseCharge runs only after a shot has been fired.
                base.ReleaseCharge();
            }
        }
    }
}
