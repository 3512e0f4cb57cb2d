// Stand-in for the Tilt Five glasses and wands themselves: the public API through which the host
// (play/, tests) plays the devices. Call it between frames; reads through TiltFive.Input, Player,
// Wand and Glasses see the change in the next frame, and button edges last that one frame.
using UnityEngine;

namespace TiltFive
{
    public static class Host
    {
        /// <summary>Connects a player's glasses and their right (primary) wand.</summary>
        public static void Connect(PlayerIndex player)
        {
            var state = DeviceState.Require(player);
            var wand = DeviceState.Wand(state, ControllerIndex.Right);
            if (!state.glassesConnected || !wand.connected) wand.ClearEdges();
            state.glassesConnected = true;
            wand.connected = true;
            DeviceState.ApplyPoses();
        }

        /// <summary>Disconnects a player's glasses; their wands stop reporting too.</summary>
        public static void Disconnect(PlayerIndex player)
        {
            DeviceState.Require(player).glassesConnected = false;
        }

        /// <summary>Glasses pose, in the player's game board space (world space without a board).</summary>
        public static void SetGlassesPose(PlayerIndex player, Vector3 position, Quaternion rotation)
        {
            var state = DeviceState.Require(player);
            state.hasGlassesPose = true;
            state.glassesPosition = position;
            state.glassesRotation = rotation;
            DeviceState.ApplyPoses();
        }

        /// <summary>Wand pose, in the player's game board space (world space without a board).</summary>
        public static void SetWandPose(PlayerIndex player, ControllerIndex controller, Vector3 position, Quaternion rotation)
        {
            var wand = DeviceState.Wand(DeviceState.Require(player), controller);
            wand.hasPose = true;
            wand.position = position;
            wand.rotation = rotation;
            DeviceState.ApplyPoses();
        }

        public static void SetButton(PlayerIndex player, Input.WandButton button, bool pressed, ControllerIndex controller = ControllerIndex.Right)
        {
            DeviceState.Wand(DeviceState.Require(player), controller).Button(button).Set(pressed);
        }

        /// <summary>Trigger pull, clamped to [0, 1].</summary>
        public static void SetTrigger(PlayerIndex player, float value, ControllerIndex controller = ControllerIndex.Right)
        {
            DeviceState.Wand(DeviceState.Require(player), controller).trigger = Mathf.Clamp01(value);
        }

        /// <summary>Stick tilt, each axis clamped to [-1, 1].</summary>
        public static void SetStick(PlayerIndex player, Vector2 tilt, ControllerIndex controller = ControllerIndex.Right)
        {
            DeviceState.Wand(DeviceState.Require(player), controller).stick =
                new Vector2(Mathf.Clamp(tilt.x, -1f, 1f), Mathf.Clamp(tilt.y, -1f, 1f));
        }

        /// <summary>Parses a button name (case-insensitive: T5, One/1, Two/2, A, B, X, Y, Stick, ...).</summary>
        public static bool TryParseButton(string name, out Input.WandButton button)
        {
            if (name == "1") { button = Input.WandButton.One; return true; }
            if (name == "2") { button = Input.WandButton.Two; return true; }
            button = default;
            return !string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && System.Enum.TryParse(name, true, out button);
        }

        /// <summary>Forgets all device state (everything disconnected, released, centred).</summary>
        public static void Reset()
        {
            DeviceState.ResetAll();
        }
    }
}
