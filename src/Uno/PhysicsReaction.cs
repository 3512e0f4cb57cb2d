/*
 * Turns a damage hit into a physics response on this object's Rigidbody. The reaction comes either
 * from the hitting Munition, chosen by m_reactionIndex, or from a fixed override. React makes the
 * body non-kinematic and can clear its motion. It then rotates the object toward one alignment
 * target and pushes it along another, which may differ. When this object is itself a Munition and
 * the hit came from a munition whose attacker has a ChargeLauncher, it takes over that attacker.
 */
using UnityEngine;


namespace Uno
{
    [RequireComponent(typeof(Rigidbody))]
    public class PhysicsReaction : DamageReaction
    {
        [SerializeField] private int m_reactionIndex;

        [SerializeField] private bool m_override;
        [SerializeField] private ReactProperties m_overrideReaction;

        private Rigidbody m_rigidbody;


        private void Awake()
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }


        public override void React(GameObject caller)
        {
            Munition munition = caller.GetComponent<Munition>();
            // Without the override a Munition on the caller is required. With the override,
            // munition may be null, and GetReactRotation then keeps the current rotation.
            if (!m_override && !munition) return;


            ReactProperties selected = m_override ? m_overrideReaction : munition.GetReaction(m_reactionIndex);
            if (selected == null) return;


            m_rigidbody.isKinematic = false;

            if (selected.overrideVelocity)
            {
                m_rigidbody.velocity = Vector3.zero;
                m_rigidbody.angularVelocity = Vector3.zero;
            }

            Quaternion rotationTarget = GetReactRotation(munition, selected.rotationAlignment, selected.followPitch, selected.reverse);
            // When both alignments match, the rotation result is reused instead of being computed
            // a second time.
            Quaternion velocityTarget = (selected.velocityAlignment == selected.rotationAlignment) ? rotationTarget
                                      : GetReactRotation(munition, selected.velocityAlignment, selected.followPitch, selected.reverse);

            transform.rotation = rotationTarget;

            // force and torque are vectors rotated by the alignment, so a force of (0,0,10) pushes
            // 10 units along the aligned forward direction.
            m_rigidbody.AddForce(velocityTarget * selected.force, selected.mode);
            m_rigidbody.AddTorque(velocityTarget * selected.torque, selected.mode);

            // The munition test comes before munition.attacker is read, so an override hit from a
            // caller without a Munition skips the handover.
            if (TryGetComponent<Munition>(out Munition newMunition) && munition && munition.attacker.TryGetComponent<ChargeLauncher>(out ChargeLauncher charge))
            {
                newMunition.attacker = munition.attacker;
            }
        }


        /// <summary>
        /// Maps an alignment choice to a target rotation, based on the munition's heading, the
        /// munition's position or the attacker's position.
        /// </summary>
        private Quaternion GetReactRotation(Munition munition, ReactProperties.AlignmentType alignment, bool followY, bool reverse)
        {
            // A caller without a Munition (an override reaction) keeps the current rotation.
            switch (munition ? alignment : ReactProperties.AlignmentType.NoAlignment)
            {
                case ReactProperties.AlignmentType.AlignWithMunition: return GetLookRotation(munition.transform.forward, followY, reverse);
                case ReactProperties.AlignmentType.FaceMunition: return GetLookAtRotation(munition.transform.position, followY, reverse);
                case ReactProperties.AlignmentType.FaceAttacker: return GetLookAtRotation(munition.attacker.transform.position, followY, reverse);

                default: return transform.rotation;
            }
        }


        private Quaternion GetLookAtRotation(Vector3 pos, bool followPitch, bool reverse)
        {
            Vector3 direction = pos - transform.position;
            // Zeroing y keeps the rotation level. With a target 3 units up and 4 ahead, the object
            // faces straight ahead instead of tilting up.
            if (!followPitch) direction.y = 0;
            if (reverse) direction *= -1;

            return Quaternion.LookRotation(direction.normalized);
        }


        private Quaternion GetLookRotation(Vector3 direction, bool followPitch, bool reverse)
        {
            // Reverse flips the munition's heading so the object faces back along its path.
            if (reverse) direction *= -1;

            return Quaternion.LookRotation(direction);
        }
    }
}
