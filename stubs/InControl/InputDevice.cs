// Stand-in for InControl.InputDevice (InControl, a device input library): a named device with typed controls
// (sticks, triggers, d-pad, Action1-4, bumpers, Back/Start) and its raw Analogs/Buttons lists. A plain InputDevice is
// host-settable: attach one with InputManager.AttachDevice and set its controls with SetControl/SetAnalog/SetButton.
// Its Analogs are LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger; its Buttons are
// Action1-4, Back, Start, LeftBumper, RightBumper, LeftStickButton, RightStickButton, DPadUp/Down/Left/Right.
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        private static readonly InputControlType[] StandardAnalogs =
        {
            InputControlType.LeftStickX, InputControlType.LeftStickY, InputControlType.RightStickX,
            InputControlType.RightStickY, InputControlType.LeftTrigger, InputControlType.RightTrigger
        };

        private static readonly InputControlType[] StandardButtons =
        {
            InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
            InputControlType.Back, InputControlType.Start, InputControlType.LeftBumper, InputControlType.RightBumper,
            InputControlType.LeftStickButton, InputControlType.RightStickButton,
            InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadLeft, InputControlType.DPadRight
        };

        private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public string Name { get; protected set; }
        public string Meta { get; protected set; }
        public bool IsAttached { get; internal set; }
        public InputControl[] Analogs { get; protected set; }
        public InputControl[] Buttons { get; protected set; }

        /// <summary>A device with the standard gamepad layout.</summary>
        public InputDevice(string name)
        {
            Name = name;
            Meta = "";
            // This stub's public constructor gives every device the standard analogs and buttons.
            // InControl's InputDevice(string) adds no controls, so its devices call AddControl for
            // each control they have.
            Analogs = AddControls(StandardAnalogs);
            Buttons = AddControls(StandardButtons);
        }

        /// <summary>A device that adds its own controls (AddControl) and sets Analogs/Buttons itself.</summary>
        protected InputDevice(string name, bool standardLayout)
        {
            Name = name;
            Meta = "";
            if (standardLayout)
            {
                Analogs = AddControls(StandardAnalogs);
                Buttons = AddControls(StandardButtons);
            }
            else
            {
                Analogs = new InputControl[0];
                Buttons = new InputControl[0];
            }
        }

        private InputControl[] AddControls(InputControlType[] types)
        {
            var list = new InputControl[types.Length];
            for (int i = 0; i < types.Length; i++) list[i] = AddControl(types[i], types[i].ToString());
            return list;
        }

        public InputControl AddControl(InputControlType target, string handle)
        {
            InputControl c;
            if (!controls.TryGetValue(target, out c)) controls[target] = c = new InputControl(handle, target);
            return c;
        }

        /// <summary>The control of that type, or InputControl.Null (always zero) if the device has none.</summary>
        public InputControl GetControl(InputControlType type)
        {
            InputControl c;
            return controls.TryGetValue(type, out c) ? c : InputControl.Null;
        }

        public IEnumerable<InputControl> Controls { get { return controls.Values; } }

        // Host side.
        public void SetControl(InputControlType type, float value) { GetControl(type).UpdateWithValue(value); }
        public void SetAnalog(int index, float value) { Analogs[index].UpdateWithValue(value); }
        public void SetButton(int index, bool pressed) { Buttons[index].UpdateWithState(pressed); }

        /// <summary>Reads the device's inputs; called by InputManager.Update for attached devices.</summary>
        public virtual void Update(float updateTime, float deltaTime) { }

        internal void PreUpdate()
        {
            foreach (var c in controls.Values) c.Commit();
            foreach (var c in Analogs) c.Commit();
            foreach (var c in Buttons) c.Commit();
        }

        public bool AnyButtonIsPressed
        {
            get { foreach (var b in Buttons) if (b.IsPressed) return true; return false; }
        }

        public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
        public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
        public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
        public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
        public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl Back { get { return GetControl(InputControlType.Back); } }
        public InputControl Start { get { return GetControl(InputControlType.Start); } }

        public override string ToString() { return Name; }
    }
}
