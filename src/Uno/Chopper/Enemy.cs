/*
 * Base for hostile entities. It holds the weapon and firing settings used by subclasses, and aims
 * the weapon at the target only while the distance check has marked the enemy ACTIVE.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Enemy : Entity
    {
        [SerializeField] protected Weapon m_weapon;
        [SerializeField, Range(0.0f, 100.0f)] protected float m_fireDistance = 28.0f;
        [SerializeField, Range(0.0f, 5.0f)] protected float m_fireRate = 1.75f;

        protected float m_fireTimer;

        protected void AimWeaponAtTarget()
        {
            if (state == eState.ACTIVE)
            {
                m_weapon.Aim(m_target.position);
            }
        }
    }
}
