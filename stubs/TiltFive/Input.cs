// Stand-in for TiltFive.Input (Tilt Five SDK wand input queries): reads the wand state that the host
// sets through TiltFive.Host; button down/up edges last exactly the first frame after the change.
using UnityEngine;

namespace TiltFive
{
    public static class Input
    {
        /// <summary>Wand buttons. EXIT is a separate button the host may press by name.</summary>
        public enum WandButton
        {
            T5 = 0,
            One = 1,
            Two = 2,
            Y = 3,
            B = 4,
            A = 5,
            X = 6,
            Stick = 7,
            EXIT = 8,
        }

        // ---- buttons ----

        public static bool GetButton(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            TryGetButton(button, out bool pressed, controllerIndex, playerIndex);
            return pressed;
        }

        public static bool GetButtonDown(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            TryGetButtonDown(button, out bool pressed, controllerIndex, playerIndex);
            return pressed;
        }

        public static bool GetButtonUp(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            TryGetButtonUp(button, out bool released, controllerIndex, playerIndex);
            return released;
        }

        /// <summary>False (and pressed = false) when the wand is not connected.</summary>
        public static bool TryGetButton(WandButton button, out bool pressed, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            var wand = DeviceState.ConnectedWand(playerIndex, controllerIndex);
            pressed = wand != null && wand.Button(button).held;
            return wand != null;
        }

        public static bool TryGetButtonDown(WandButton button, out bool pressed, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            var wand = DeviceState.ConnectedWand(playerIndex, controllerIndex);
            pressed = wand != null && wand.Button(button).IsDown;
            return wand != null;
        }

        public static bool TryGetButtonUp(WandButton button, out bool released, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            var wand = DeviceState.ConnectedWand(playerIndex, controllerIndex);
            released = wand != null && wand.Button(button).IsUp;
            return wand != null;
        }

        // ---- trigger ----

        /// <summary>Trigger pull in [0, 1]; 0 when the wand is not connected.</summary>
        public static float GetTrigger(ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            TryGetTrigger(out float trigger, controllerIndex, playerIndex);
            return trigger;
        }

        public static bool TryGetTrigger(out float triggerDisplacement, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            var wand = DeviceState.ConnectedWand(playerIndex, controllerIndex);
            triggerDisplacement = wand != null ? wand.trigger : 0f;
            return wand != null;
        }

        // ---- stick ----

        /// <summary>Stick tilt, each axis in [-1, 1]; zero when the wand is not connected.</summary>
        public static Vector2 GetStickTilt(ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            TryGetStickTilt(out Vector2 tilt, controllerIndex, playerIndex);
            return tilt;
        }

        public static bool TryGetStickTilt(out Vector2 stickTilt, ControllerIndex controllerIndex = ControllerIndex.Right, PlayerIndex playerIndex = PlayerIndex.One)
        {
            var wand = DeviceState.ConnectedWand(playerIndex, controllerIndex);
            stickTilt = wand != null ? wand.stick : Vector2.zero;
            return wand != null;
        }
    }
}
