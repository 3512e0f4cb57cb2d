// Stand-in for InControl.UnityInputDeviceProfile, InputControlMapping and the input sources (InControl, a device input
// library): a profile maps sources (a Unity joystick's analog/button, keyboard keys, mouse axes) to control types;
// src's UnityUnknownDeviceProfile and the FPSProfile here derive from it. Joystick sources read UnityEngine.Input's
// axis "joystick <id> analog <n>" and button "joystick <id> button <n>", which the host sets (Input.SetAxis/SetKey).
using UnityEngine;

namespace InControl
{
    public abstract class InputControlSource
    {
        public abstract float GetValue(int joystickId);
    }

    public class UnityAnalogSource : InputControlSource
    {
        public int AnalogIndex { get; private set; }
        public UnityAnalogSource(int analogIndex) { AnalogIndex = analogIndex; }
        public override float GetValue(int joystickId) { return Input.GetAxis("joystick " + joystickId + " analog " + AnalogIndex); }
    }

    public class UnityButtonSource : InputControlSource
    {
        public int ButtonIndex { get; private set; }
        public UnityButtonSource(int buttonIndex) { ButtonIndex = buttonIndex; }
        public override float GetValue(int joystickId) { return Input.GetKey("joystick " + joystickId + " button " + ButtonIndex) ? 1f : 0f; }
    }

    /// <summary>1 while any of the keys is held.</summary>
    public class UnityKeyCodeSource : InputControlSource
    {
        private readonly KeyCode[] keys;
        public UnityKeyCodeSource(params KeyCode[] keys) { this.keys = keys; }
        public override float GetValue(int joystickId)
        {
            foreach (var k in keys) if (Input.GetKey(k)) return 1f;
            return 0f;
        }
    }

    /// <summary>-1 while the negative key is held, +1 for the positive one, 0 for both or neither.</summary>
    public class UnityKeyCodeAxisSource : InputControlSource
    {
        private readonly KeyCode negative, positive;
        public UnityKeyCodeAxisSource(KeyCode negative, KeyCode positive) { this.negative = negative; this.positive = positive; }
        public override float GetValue(int joystickId)
        {
            return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
        }
    }

    /// <summary>A named Unity axis such as "Mouse X".</summary>
    public class UnityAxisSource : InputControlSource
    {
        private readonly string axis;
        public UnityAxisSource(string axis) { this.axis = axis; }
        public override float GetValue(int joystickId) { return Input.GetAxis(axis); }
    }

    public class InputControlMapping
    {
        public string Handle { get; set; }
        public InputControlSource Source { get; set; }
        public InputControlType Target { get; set; }
        public bool Invert { get; set; }
        public float Scale { get; set; } = 1f;
    }

    public class UnityInputDeviceProfile
    {
        public string Name { get; protected set; } = "";
        public string Meta { get; protected set; } = "";
        public float Sensitivity { get; protected set; } = 1f;
        public float LowerDeadZone { get; protected set; } = 0.2f;
        /// <summary>Platforms the profile is for; null means all.</summary>
        public string[] SupportedPlatforms { get; protected set; }
        public string[] JoystickNames { get; protected set; }
        public InputControlMapping[] AnalogMappings { get; protected set; } = new InputControlMapping[0];
        public InputControlMapping[] ButtonMappings { get; protected set; } = new InputControlMapping[0];

        public bool IsSupportedOnThisPlatform { get { return true; } }

        protected static InputControlSource Analog(int index) { return new UnityAnalogSource(index); }
        protected static InputControlSource Button(int index) { return new UnityButtonSource(index); }
        protected static InputControlSource KeyCodeButton(params KeyCode[] keys) { return new UnityKeyCodeSource(keys); }
        protected static InputControlSource KeyCodeAxis(KeyCode negative, KeyCode positive) { return new UnityKeyCodeAxisSource(negative, positive); }
        protected static InputControlSource UnityAxis(string axis) { return new UnityAxisSource(axis); }

        public override string ToString() { return Name; }
    }

    /// <summary>A keyboard-and-mouse profile: WASD is the left stick, the mouse the right stick, left/right mouse
    /// buttons Action1/Action2, Space Action3, E Action4, Q/R the bumpers, Tab Back, Escape Start.</summary>
    public class FPSProfile : UnityInputDeviceProfile
    {
        public FPSProfile()
        {
            Name = "FPS Keyboard/Mouse";
            Meta = "Keyboard and mouse as a gamepad";
            Sensitivity = 1f;
            LowerDeadZone = 0f;
            AnalogMappings = new[]
            {
                new InputControlMapping { Handle = "Move X", Source = KeyCodeAxis(KeyCode.A, KeyCode.D), Target = InputControlType.LeftStickX },
                new InputControlMapping { Handle = "Move Y", Source = KeyCodeAxis(KeyCode.S, KeyCode.W), Target = InputControlType.LeftStickY },
                new InputControlMapping { Handle = "Look X", Source = UnityAxis("Mouse X"), Target = InputControlType.RightStickX },
                new InputControlMapping { Handle = "Look Y", Source = UnityAxis("Mouse Y"), Target = InputControlType.RightStickY },
            };
            ButtonMappings = new[]
            {
                new InputControlMapping { Handle = "Fire", Source = KeyCodeButton(KeyCode.Mouse0), Target = InputControlType.Action1 },
                new InputControlMapping { Handle = "Alt Fire", Source = KeyCodeButton(KeyCode.Mouse1), Target = InputControlType.Action2 },
                new InputControlMapping { Handle = "Jump", Source = KeyCodeButton(KeyCode.Space), Target = InputControlType.Action3 },
                new InputControlMapping { Handle = "Use", Source = KeyCodeButton(KeyCode.E), Target = InputControlType.Action4 },
                new InputControlMapping { Handle = "Prev", Source = KeyCodeButton(KeyCode.Q), Target = InputControlType.LeftBumper },
                new InputControlMapping { Handle = "Next", Source = KeyCodeButton(KeyCode.R), Target = InputControlType.RightBumper },
                new InputControlMapping { Handle = "Back", Source = KeyCodeButton(KeyCode.Tab), Target = InputControlType.Back },
                new InputControlMapping { Handle = "Start", Source = KeyCodeButton(KeyCode.Escape), Target = InputControlType.Start },
            };
        }
    }
}
