// Stand-in for XInputDotNetPure (an XInput gamepad wrapper): GamePad.GetState reads the pad state the
// host sets through XInputDotNetPure.Host; SetVibration records the motor speeds.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One = 0, Two = 1, Three = 2, Four = 3 }

    /// <summary>
    /// In XInputDotNetPure this enum has the same order, so Pressed is zero and a zero-filled state
    /// reads every button as Pressed, which is why Host.Released sets each one.
    /// </summary>
    public enum ButtonState { Pressed, Released }

    public struct GamePadButtons
    {
        /// <summary>
        /// These are writable fields here, while in XInputDotNetPure GamePadButtons exposes
        /// read-only properties filled from the raw XInput state.
        /// </summary>
        public ButtonState Start, Back, LeftStick, RightStick, LeftShoulder, RightShoulder, Guide, A, B, X, Y;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X, Y;
            public StickValue(float x, float y) { X = x; Y = y; }
        }

        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public uint PacketNumber;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        /// <summary>The pad's current state; a disconnected pad reads as all released and centred.</summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            // No dead zone is applied, so sticks read exactly as the host set them;
            // XInputDotNetPure's GetState applies an independent-axes dead zone by default.
            var pad = Host.Pad(playerIndex);
            return pad.IsConnected ? pad : Host.Released(false);
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            // This only records the speeds for Host.GetVibration, while XInputDotNetPure passes
            // them to the controller's motors.
            Host.vibration[(int)playerIndex] = (leftMotor, rightMotor);
        }
    }

    /// <summary>How the host (play/, tests) plays the gamepads.</summary>
    public static class Host
    {
        static readonly GamePadState[] pads = { Released(false), Released(false), Released(false), Released(false) };
        internal static readonly (float left, float right)[] vibration = new (float, float)[4];

        internal static GamePadState Released(bool connected)
        {
            var s = new GamePadState { IsConnected = connected };
            s.Buttons = new GamePadButtons
            {
                Start = ButtonState.Released, Back = ButtonState.Released, LeftStick = ButtonState.Released,
                RightStick = ButtonState.Released, LeftShoulder = ButtonState.Released, RightShoulder = ButtonState.Released,
                Guide = ButtonState.Released, A = ButtonState.Released, B = ButtonState.Released, X = ButtonState.Released,
                Y = ButtonState.Released,
            };
            s.DPad = new GamePadDPad { Up = ButtonState.Released, Down = ButtonState.Released, Left = ButtonState.Released, Right = ButtonState.Released };
            return s;
        }

        internal static GamePadState Pad(PlayerIndex index) => pads[(int)index];

        static void Change(PlayerIndex index, System.Func<GamePadState, GamePadState> change)
        {
            var s = change(pads[(int)index]);
            s.PacketNumber++;
            pads[(int)index] = s;
        }

        public static void Connect(PlayerIndex index) => Change(index, s => { s.IsConnected = true; return s; });

        public static void Disconnect(PlayerIndex index) => pads[(int)index] = Released(false);

        /// <summary>Button by name: A, B, X, Y, Start, Back, Guide, LeftStick, RightStick,
        /// LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight (case-insensitive).</summary>
        public static void SetButton(PlayerIndex index, string name, bool pressed)
        {
            var value = pressed ? ButtonState.Pressed : ButtonState.Released;
            Change(index, s =>
            {
                switch (name.ToLowerInvariant())
                {
                    case "a": s.Buttons.A = value; break;
                    case "b": s.Buttons.B = value; break;
                    case "x": s.Buttons.X = value; break;
                    case "y": s.Buttons.Y = value; break;
                    case "start": s.Buttons.Start = value; break;
                    case "back": s.Buttons.Back = value; break;
                    case "guide": s.Buttons.Guide = value; break;
                    case "leftstick": s.Buttons.LeftStick = value; break;
                    case "rightstick": s.Buttons.RightStick = value; break;
                    case "leftshoulder": s.Buttons.LeftShoulder = value; break;
                    case "rightshoulder": s.Buttons.RightShoulder = value; break;
                    case "dpadup": s.DPad.Up = value; break;
                    case "dpaddown": s.DPad.Down = value; break;
                    case "dpadleft": s.DPad.Left = value; break;
                    case "dpadright": s.DPad.Right = value; break;
                    default: throw new KeyNotFoundException("Unknown gamepad button '" + name + "'");
                }
                return s;
            });
        }

        public static void SetThumbStick(PlayerIndex index, bool left, float x, float y)
        {
            var value = new GamePadThumbSticks.StickValue(Clamp(x, -1f), Clamp(y, -1f));
            Change(index, s => { if (left) s.ThumbSticks.Left = value; else s.ThumbSticks.Right = value; return s; });
        }

        public static void SetTrigger(PlayerIndex index, bool left, float value)
        {
            value = Clamp(value, 0f);
            Change(index, s => { if (left) s.Triggers.Left = value; else s.Triggers.Right = value; return s; });
        }

        /// <summary>Motor speeds last set by the game through GamePad.SetVibration.</summary>
        public static (float left, float right) GetVibration(PlayerIndex index) => vibration[(int)index];

        static float Clamp(float v, float min) => v < min ? min : v > 1f ? 1f : v;
    }
}
