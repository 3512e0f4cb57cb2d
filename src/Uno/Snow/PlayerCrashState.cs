/*
 * Player state for a crash. Enter frees rotation, applies the crash drag, clears torque and pops
 * the body upward before playing the Crash animation. Update counts down the owner's reset time
 * and completes when it runs out or the body stops. Exit then raises Reset on the owner's state
 * machine.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerCrashState : PlayerState
    {
        private PlayerController.PhysicsParameters physicsParameters { get; set; }

        private float m_resetTimer;

        public PlayerCrashState(PlayerController owner, PlayerController.PhysicsParameters physicsParameters) : base(
            owner)
        {
            this.physicsParameters = physicsParameters;
        }

        public override void Enter()
        {
            m_resetTimer = owner.m_resetTime;
            owner.physics.rigidBody.drag = physicsParameters.drag;
            owner.physics.rigidBody.constraints = RigidbodyConstraints.None;
            owner.physics.torque = Vector3.zero;
            // The upward impulse equals the absolute vertical speed; at mass 1, a body falling at
            // 5 gains 5 upward, cancelling the fall.
            owner.physics.rigidBody.AddForce(Vector3.up * Mathf.Abs(owner.physics.rigidBody.velocity.y),
                ForceMode.Impulse);

            owner.characterController.SetState("Crash");
        }

        public override Framework.StateAction<PlayerController, string>.eResult Update()
        {
            var result = Framework.StateAction<PlayerController, string>.eResult.CONTINUE;
            
            m_resetTimer -= Time.deltaTime;
            // The velocity test is met only when the body is exactly at rest, so the timer usually
            // ends the state.
            if (m_resetTimer <= 0f || owner.physics.rigidBody.velocity.magnitude <= 0f)
            {
                result = Framework.StateAction<PlayerController, string>.eResult.COMPLETE;
            }
            
            return result;
        }

        public override void FixedUpdate()
        {
        }

        public override void Exit()
        {
            owner.stateMachine.HandleEvent("Reset");
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
