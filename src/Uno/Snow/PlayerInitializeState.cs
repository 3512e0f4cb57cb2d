/*
 * Pass-through player state: Update completes on its first call, and Exit raises Wait on the
 * owner's state machine, so the player moves straight into waiting.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerInitializeState : PlayerState
    {
        public PlayerInitializeState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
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
            owner.stateMachine.HandleEvent("Wait");
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
