/*
 * Fires a projectile prefab from the weapon's origin when enough ammo is stored, and sets the
 * cooldown back to its starting value whenever a "Penalty" signal arrives. Start waits for the
 * base Weapon setup to finish, then subscribes and records the cooldown, so OnPenalty restores
 * whatever m_cooldown held at that moment. OnDestroy removes the same handler. Fire checks ammo,
 * spawns and launches the projectile, then hands over to the base Fire.
 */
using System.Collections;
using TiltFiveDemos;
using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Launcher that spends ammo to fire projectiles; its cooldown is restored on a penalty
    /// </summary>
    public class ArcLauncher : Weapon
    {
        [Header("Projectile")]
        [SerializeField]
        protected Munition m_projectilePrefab;
        /// <summary>
        /// The three launch speeds form a velocity in the origin's local space, which
        /// FireProjectile turns into world space.
        /// </summary>
        [SerializeField]
        protected float m_fireSpeedX;
        [SerializeField]
        protected float m_fireSpeedY;
        [SerializeField]
        protected float m_fireSpeedZ;
        [SerializeField]
        protected float m_ammoRequirement;

        /// <summary>
        /// Captured once in Start after the base setup; OnPenalty copies it back into m_cooldown.
        /// </summary>
        private float m_baseCooldown;
        public WandPointer arc;

        protected override IEnumerator Start()
        {
            yield return base.Start();
            SignalManager.Instance.SubscribeToSignal("Penalty", OnPenalty);
            m_baseCooldown = m_cooldown;
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("Penalty", OnPenalty);
        }

        private void OnPenalty()
        {
            m_cooldown = m_baseCooldown;
        }



        /// <summary>
        /// The K key calls the same Fire path as any other trigger.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                Fire();
            }
        }

        protected override void Fire()
        {
            // With too little ammo, Fail runs. With enough ammo while paused, the call returns
            // without firing and without calling Fail.
            if (ammoLevel >= m_ammoRequirement)
            {
                if (paused)
                {
                    return;
                }

                Vector3 pos = m_origin.position;
                Munition proj = Instantiate(m_projectilePrefab, pos, Quaternion.identity);
                // Records this launcher as the projectile's attacker, so hit handlers can credit
                // it.
                proj.attacker = gameObject;
                // Ammo is spent before launch: with a requirement of 10 and a level of 25, the
                // level drops to 15.
                m_ammoLevel -= m_ammoRequirement;
                FireProjectile(proj);
                base.Fire();
            }
            else
            {
                Fail();
            }
        }

        protected void FireProjectile(Munition munition)
        {
            // A prefab without a Rigidbody is still spawned but gets no velocity.
            Rigidbody rigid = munition.GetComponent<Rigidbody>();
            if (rigid != null)
            {
                // For example, speeds (0, 5, 10) with an origin turned 90 degrees about Y give a
                // world velocity of (10, 5, 0).
                rigid.velocity = m_origin.TransformDirection(new Vector3(m_fireSpeedX, m_fireSpeedY, m_fireSpeedZ));
            }
        }

        public void ForceShoot()
        {
            // Spawns and launches without checking ammo or pause, spends no ammo and leaves the
            // attacker unset.
            FireProjectile(Instantiate(m_projectilePrefab, m_origin.position, Quaternion.identity));
        }
    }
}
