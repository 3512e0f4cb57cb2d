/*
 * Pass-through player state: Enter plays the Ski animation, Update completes on its first call,
 * and Exit raises Ski on the owner's state machine.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerStartState : PlayerState
    {

        public PlayerStartState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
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
