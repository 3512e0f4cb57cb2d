// Stand-in for InControl.UnityInputDevice, XInputDevice and InputDeviceManager (InControl, a device input library):
// a UnityInputDevice reads its profile's sources for one joystick id on each update; an XInputDevice reads the
// XInputDotNetPure pad of its index (the host plays the pad through XInputDotNetPure.Host); a device manager adds and
// removes devices (src's XInputDeviceManager is one).
using System;
using System.Collections.Generic;
using XInputDotNetPure;

namespace InControl
{
    public class UnityInputDevice : InputDevice
    {
        private readonly InputControl[] analogTargets;
        private readonly InputControl[] buttonTargets;

        public UnityInputDeviceProfile Profile { get; private set; }
        public int JoystickId { get; private set; }

        public UnityInputDevice(UnityInputDeviceProfile profile, int joystickId) : base(profile.Name, false)
        {
            Profile = profile;
            JoystickId = joystickId;
            Meta = profile.Meta;
            Analogs = MakeRaw(profile.AnalogMappings, out analogTargets);
            Buttons = MakeRaw(profile.ButtonMappings, out buttonTargets);
        }

        private InputControl[] MakeRaw(InputControlMapping[] mappings, out InputControl[] targets)
        {
            var raw = new InputControl[mappings.Length];
            targets = new InputControl[mappings.Length];
            for (int i = 0; i < mappings.Length; i++)
            {
                raw[i] = new InputControl(mappings[i].Handle, mappings[i].Target) { LowerDeadZone = Profile.LowerDeadZone };
                targets[i] = AddControl(mappings[i].Target, mappings[i].Handle);
            }
            return raw;
        }

        public override void Update(float updateTime, float deltaTime)
        {
            // Several mappings may feed one control type; the strongest value of this update wins.
            var strongest = new Dictionary<InputControl, float>();
            Read(Profile.AnalogMappings, Analogs, analogTargets, Profile.Sensitivity, strongest);
            Read(Profile.ButtonMappings, Buttons, buttonTargets, 1f, strongest);
            foreach (var kv in strongest) kv.Key.UpdateWithValue(kv.Value);
        }

        private void Read(InputControlMapping[] mappings, InputControl[] raw, InputControl[] targets, float sensitivity, Dictionary<InputControl, float> strongest)
        {
            for (int i = 0; i < mappings.Length; i++)
            {
                var m = mappings[i];
                float v = m.Source != null ? m.Source.GetValue(JoystickId) * m.Scale * sensitivity : 0f;
                if (m.Invert) v = -v;
                raw[i].UpdateWithValue(v);
                float got;
                if (!strongest.TryGetValue(targets[i], out got) || Math.Abs(raw[i].Value) > Math.Abs(got)) strongest[targets[i]] = raw[i].Value;
            }
        }
    }

    public class XInputDevice : InputDevice
    {
        public int DeviceIndex { get; private set; }
        public bool IsConnected { get; private set; }

        public XInputDevice(int deviceIndex) : base("XInput Controller " + (deviceIndex + 1))
        {
            DeviceIndex = deviceIndex;
        }

        public override void Update(float updateTime, float deltaTime)
        {
            GamePadState s = GamePad.GetState((PlayerIndex)DeviceIndex);
            IsConnected = s.IsConnected;
            SetControl(InputControlType.LeftStickX, s.ThumbSticks.Left.X);
            SetControl(InputControlType.LeftStickY, s.ThumbSticks.Left.Y);
            SetControl(InputControlType.RightStickX, s.ThumbSticks.Right.X);
            SetControl(InputControlType.RightStickY, s.ThumbSticks.Right.Y);
            SetControl(InputControlType.LeftTrigger, s.Triggers.Left);
            SetControl(InputControlType.RightTrigger, s.Triggers.Right);
            Set(InputControlType.Action1, s.Buttons.A);
            Set(InputControlType.Action2, s.Buttons.B);
            Set(InputControlType.Action3, s.Buttons.X);
            Set(InputControlType.Action4, s.Buttons.Y);
            Set(InputControlType.Back, s.Buttons.Back);
            Set(InputControlType.Start, s.Buttons.Start);
            Set(InputControlType.LeftBumper, s.Buttons.LeftShoulder);
            Set(InputControlType.RightBumper, s.Buttons.RightShoulder);
            Set(InputControlType.LeftStickButton, s.Buttons.LeftStick);
            Set(InputControlType.RightStickButton, s.Buttons.RightStick);
            Set(InputControlType.DPadUp, s.DPad.Up);
            Set(InputControlType.DPadDown, s.DPad.Down);
            Set(InputControlType.DPadLeft, s.DPad.Left);
            Set(InputControlType.DPadRight, s.DPad.Right);
        }

        private void Set(InputControlType type, ButtonState state) { SetControl(type, state == ButtonState.Pressed ? 1f : 0f); }
    }

    public abstract class InputDeviceManager
    {
        protected List<InputDevice> devices = new List<InputDevice>();

        public IList<InputDevice> Devices { get { return devices.AsReadOnly(); } }

        public abstract void Update(float updateTime, float deltaTime);
    }
}
