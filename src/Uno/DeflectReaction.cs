/*
 * Sends this munition back when another munition damages it: the pitch aims at this munition's own
 * attacker, the heading is copied from the hitting munition, and the body is relaunched at a fixed
 * speed.
 */
using UnityEngine;

namespace Uno {
    [RequireComponent(typeof(Munition))]
    [RequireComponent(typeof(Rigidbody))]
    public class DeflectReaction : DamageReaction {
        [SerializeField] float m_speed;

        Rigidbody m_rigidbody;
        Munition m_munition;

        void Awake() {
            m_rigidbody = GetComponent<Rigidbody>();
            m_munition = GetComponent<Munition>();
        }

        public override void React(GameObject caller) {
            Munition hitMunition = caller.GetComponent<Munition>();

            // Damage from anything without a Munition component leaves this projectile unchanged.
            if (!hitMunition) {
                return;
            }

            Vector3 direction = m_munition.attacker.transform.position - transform.position;
            // The elevation of the direction to the attacker, negated because a positive X
            // rotation in Unity tips forward downward; an attacker above therefore gives a
            // negative pitch, which aims upward.
            float pitch = -Mathf.Asin(direction.y / direction.magnitude) * Mathf.Rad2Deg;
            // The y value here is the heading angle in degrees.
            float yaw = hitMunition.transform.rotation.eulerAngles.y;

            ChargeLauncher chargeLauncher;

            // Ownership passes to the hitter only when it carries a ChargeLauncher, so a later
            // deflection aims back at that shooter.
            if (hitMunition.attacker.TryGetComponent(out chargeLauncher)) {
                m_munition.attacker = hitMunition.attacker;
            }

            transform.rotation = Quaternion.Euler(pitch, yaw, 0);
            // Velocity is cleared first so that the VelocityChange force leaves the speed at
            // exactly m_speed along the new forward.
            m_rigidbody.velocity = Vector3.zero;
            m_rigidbody.AddForce(m_speed * transform.forward, ForceMode.VelocityChange);
        }
    }
}
