// Stand-in for TiltFive.Player / Glasses / Wand (Tilt Five SDK queries about a player's glasses and
// wands): answer from the state the host sets through TiltFive.Host.
using UnityEngine;

namespace TiltFive
{
    public static class Player
    {
        /// <summary>True when the player's glasses are connected.</summary>
        public static bool IsConnected(PlayerIndex playerIndex)
        {
            var state = DeviceState.Get(playerIndex);
            return state != null && state.glassesConnected;
        }

        /// <summary>Yield it from a coroutine to wait until the player's glasses are connected.</summary>
        public class WaitUntilPlayerConnected : CustomYieldInstruction
        {
            readonly PlayerIndex playerIndex;

            public WaitUntilPlayerConnected(PlayerIndex playerIndex)
            {
                this.playerIndex = playerIndex;
            }

            public override bool keepWaiting => !IsConnected(playerIndex);
        }
    }

    public static class Glasses
    {
        /// <summary>The object that follows the player's glasses: the head pose camera named in the
        /// scene's Tilt Five manager, else an object made for it. Null for PlayerIndex.None.</summary>
        public static GameObject GetPoseRoot(PlayerIndex playerIndex)
        {
            return DeviceState.PoseRoot(playerIndex);
        }
    }

    public static class Wand
    {
        /// <summary>False for an invalid player; otherwise connected tells whether the wand is
        /// connected (which needs the player's glasses connected).</summary>
        public static bool TryCheckConnected(out bool connected, PlayerIndex playerIndex, ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            connected = DeviceState.ConnectedWand(playerIndex, controllerIndex) != null;
            return DeviceState.IsValid(playerIndex);
        }
    }
}
