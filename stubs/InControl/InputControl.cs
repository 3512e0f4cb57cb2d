// Stand-in for InControl.InputControl and InputControlType (InControl, a gamepad/device input library; src holds only
// UnityUnknownDeviceProfile and XInputDeviceManager): one control of a device with its current value, the value at
// the previous InputManager.Update, and pressed/was-pressed state.
using System;

namespace InControl
{
    public enum InputControlType
    {
        LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftBumper, RightBumper, LeftStickButton, RightStickButton, Back, Start,
        Select, System, Pause, Menu,
        Analog0, Analog1, Analog2, Analog3, Analog4, Analog5, Analog6, Analog7, Analog8, Analog9,
        Analog10, Analog11, Analog12, Analog13, Analog14, Analog15, Analog16, Analog17, Analog18, Analog19,
        Button0, Button1, Button2, Button3, Button4, Button5, Button6, Button7, Button8, Button9,
        Button10, Button11, Button12, Button13, Button14, Button15, Button16, Button17, Button18, Button19
    }

    public class InputControl
    {
        /// <summary>What GetControl returns for a control the device lacks: always zero.</summary>
        public static readonly InputControl Null = new InputControl("None", InputControlType.Menu, true);

        private readonly bool isNull;
        private float value;
        private float lastValue;

        public string Handle { get; private set; }
        public InputControlType Target { get; private set; }
        /// <summary>Values whose size is below this read as zero.</summary>
        public float LowerDeadZone { get; set; }

        public InputControl(string handle, InputControlType target) : this(handle, target, false) { }

        private InputControl(string handle, InputControlType target, bool isNull)
        {
            Handle = handle;
            Target = target;
            this.isNull = isNull;
        }

        public float Value { get { return value; } }
        public float LastValue { get { return lastValue; } }
        public bool IsPressed { get { return value != 0f; } }
        public bool LastState { get { return lastValue != 0f; } }
        public bool WasPressed { get { return IsPressed && !LastState; } }
        public bool WasReleased { get { return !IsPressed && LastState; } }
        public bool HasChanged { get { return value != lastValue; } }

        /// <summary>Sets the current value (a device's update, or the host), applying the dead zone and clamping to [-1, 1].</summary>
        public void UpdateWithValue(float newValue)
        {
            if (isNull) return;
            if (Math.Abs(newValue) < LowerDeadZone) newValue = 0f;
            value = Math.Max(-1f, Math.Min(1f, newValue));
        }

        public void UpdateWithState(bool pressed) { UpdateWithValue(pressed ? 1f : 0f); }

        /// <summary>Called at the start of each InputManager.Update: the current value becomes the last one.</summary>
        internal void Commit() { lastValue = value; }

        public override string ToString() { return Handle + "=" + value; }
    }
}
