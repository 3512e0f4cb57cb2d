/*
 * Idle player state: Update keeps returning CONTINUE and Exit raises nothing, so leaving it takes
 * an event from elsewhere.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerWaitState : PlayerState
    {
        public PlayerWaitState(PlayerController owner) : base(owner)
        {
        }

        public override void Enter()
        {
        }

        public override Framework.StateAction<PlayerController, string>.eResult Update()
        {
            return Framework.StateAction<PlayerController, string>.eResult.CONTINUE;
        }

        public override void FixedUpdate()
        {
        }

        public override void Exit()
        {
        }

        public override void OnInputEvent(InputEvent inputEvent)
        {
        }
    }
}
