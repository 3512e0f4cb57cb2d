/*
 * Gunner that aims at its target every frame while ACTIVE and fires on a countdown once the target
 * is within range. When it dies, it asks its Structure to drop it as an owner. Its target is
 * resolved before Entity's Start runs, because Entity falls back to the gunner's own transform.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class EnemyGunner : Enemy
    {
        [SerializeField] private Structure m_structure;

        private void Awake()
        {
            m_fireTimer = 0;
        }

        protected override void Start()
        {
            // find the WeaponSystem if not set reference manually
            if (m_target == null)
            {
                // Falls back to the first WeaponSystem in the scene, before Entity would take
                // the gunner itself.
                m_target = FindObjectOfType<WeaponSystem>().transform;
            }
            base.Start();
        }

        protected override void Update()
        {
            base.Update();

            if (state == eState.ACTIVE)
            {
                AimWeaponAtTarget();
                UpdateFireWeapon();
            }
        }

        private void UpdateFireWeapon()
        {
            m_fireTimer -= Time.deltaTime;

            // The timer keeps falling while the target is out of range, so a shot fires as soon as
            // the target comes within m_fireDistance. With the defaults it then fires at most once
            // every 1.75 s while the target stays within 28 units.
            if (m_fireTimer <= 0 && GetDistanceToTarget() <= m_fireDistance)
            {
                m_fireTimer = m_fireRate;
                m_weapon.Fire(m_target.position);
            }
        }

        public override void DeathEvent()
        {
            base.DeathEvent();

            if(m_structure != null)
            {
                m_structure.RemoveOwner(gameObject);
            }
        }
    }
}
