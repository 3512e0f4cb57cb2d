/*
 * Player state that launches a jump. Enter pushes the body along its local up, frees rotation and
 * plays the Trick animation. Update completes at once, and Exit raises Air.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerJumpState : PlayerState
    {
        public PlayerJumpState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
            float impulse = owner.onRamp ? owner.m_rampImpulse : owner.m_jumpImpulse;
            // Scales the jump by speed relative to the ski maximum, never below 0.2; speed 5 with
            // a maximum of 20 gives 0.25, and standing still gives 0.2.
            float amplitude = owner.physics.rigidBody.velocity.magnitude / owner.m_skiPhysics.maxVelocity;
            amplitude = Mathf.Max(amplitude, 0.2f);
            owner.physics.rigidBody.AddRelativeForce(new Vector3(0f, impulse * amplitude, 0f), ForceMode.Impulse);
            owner.physics.rigidBody.constraints = RigidbodyConstraints.None;
            owner.characterController.SetState("Trick");
        }

        public override Framework.StateAction<PlayerController, string>.eResult Update()
        {
            return Framework.StateAction<PlayerController, string>.eResult.COMPLETE;
        }

        public override void FixedUpdate()
        {
        }

        public override void Exit()
        {
            owner.stateMachine.HandleEvent("Air");
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
