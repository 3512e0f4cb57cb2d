/*
 * Handles the skier's takeoff into a trick. Enter applies one upward impulse scaled by current
 * speed, frees all rigidbody constraints and sets the character to Trick. Update completes
 * straight away, and Exit sends Air to the skier's machine.
 */
using UnityEngine;
using Framework;

namespace Uno.Snow
{
    public class PlayerAerialState : PlayerState
    {
        public PlayerAerialState(PlayerController owner) : base(owner) {}
        
        public override void Enter()
        {
            // Apply one time Y axis force 
            float force =  owner.onRamp ? 5 : 2;
            // Speed as a fraction of the ski top speed; for example, a speed of 2.5 with
            // maxVelocity 5 gives 0.5, so off a ramp the impulse is 5 × 0.5 = 2.5.
            float percent = owner.physics.rigidBody.velocity.magnitude / owner.m_skiPhysics.maxVelocity;
            // The floor of 0.2 means a stopped skier still gets an impulse of 2 × 0.2 = 0.4 on
            // flat ground.
            percent = Mathf.Max(percent, 0.2f);
            // A relative force is in the body's local space, so the push follows the skier's own
            // up axis.
            owner.physics.rigidBody.AddRelativeForce(new Vector3(0, force * percent, 0), ForceMode.Impulse);

            // Clearing the constraints lets the body rotate freely, which the air state's torque
            // needs.
            owner.physics.rigidBody.constraints = RigidbodyConstraints.None;
            
            owner.characterController.SetState("Trick");
        }
        
        public override eResult Update()
        {
            return eResult.COMPLETE;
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
