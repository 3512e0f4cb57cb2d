/*
 * Player state that returns the player to the nearest respawn point. Enter stops all motion and
 * makes the body kinematic, and Update slides the player there over one second. Exit then raises
 * Ski, and PlayerSkiState.Enter makes the body non-kinematic again.
 */
using UnityEngine;

namespace Uno.Snow
{
    public class PlayerResetState : PlayerState
    {
        private float m_t;
        private Vector3 m_source = Vector3.zero;
        private Vector3 m_target = Vector3.zero;

        public PlayerResetState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
            owner.physics.rigidBody.constraints = RigidbodyConstraints.FreezeRotationX |
                                                  RigidbodyConstraints.FreezeRotationZ;
            owner.physics.torque = Vector3.zero;
            owner.physics.rigidBody.angularVelocity = Vector3.zero;
            owner.physics.rigidBody.velocity = Vector3.zero;
            owner.physics.rigidBody.MoveRotation(Quaternion.identity);
            // Kinematic, so physics does not fight the position set each frame in Update.
            owner.physics.rigidBody.isKinematic = true;
            owner.transform.rotation = Quaternion.identity;

            // With no respawn in range, source and target keep their values from the previous
            // reset; both are zero the first time.
            GameObject respawn = owner.scanner.GetNearest();
            if (respawn != null)
            {
                m_source = owner.gameObject.transform.position;
                m_target = respawn.transform.position;
                m_t = 0.0f;
            }
        }

        public override Framework.StateAction<PlayerController, string>.eResult Update()
        {
            // m_t counts seconds and is capped at 1, so the move takes one second and completes on
            // the frame it reaches exactly 1.
            m_t += Time.deltaTime;
            m_t = Mathf.Min(1.0f, m_t);
            owner.gameObject.transform.position = Vector3.Lerp(m_source, m_target, m_t);
            if (m_t != 1.0f)
                return Framework.StateAction<PlayerController, string>.eResult.CONTINUE;

            return Framework.StateAction<PlayerController, string>.eResult.COMPLETE;
        }

        public override void FixedUpdate()
        {
        }

        public override void Exit()
        {
            owner.stateMachine.HandleEvent("Ski");
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
