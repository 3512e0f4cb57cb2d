/*
 * Player state for landing. Enter restores the upright skiing pose, and Update completes at once.
 * Exit then raises Ski on the state machine.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerLandState : PlayerState
    {
        public PlayerLandState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
            // Locks pitch and roll, then snaps to level while keeping the current heading.
            owner.physics.rigidBody.constraints = RigidbodyConstraints.FreezeRotationX |
                                                  RigidbodyConstraints.FreezeRotationZ;
            owner.physics.rigidBody.MoveRotation(Quaternion.Euler(0f, owner.transform.rotation.eulerAngles.y, 0f));
            owner.physics.torque = Vector3.zero;
            owner.characterController.SetState("Ski");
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
            owner.stateMachine.HandleEvent("Ski");
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
