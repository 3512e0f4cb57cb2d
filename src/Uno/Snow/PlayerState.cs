/*
 * Base for the player states, adding input handling to the string-keyed state action.
 */
namespace Uno.Snow
{
    public abstract class PlayerState : Framework.StateAction<PlayerController, string>
    {
        public PlayerState(PlayerController owner) : base(owner)
        {
        }

        public abstract void OnInputEvent(InputEvent inputEvent);
    }
}
