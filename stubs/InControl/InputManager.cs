// Stand-in for InControl.InputManager (InControl, a device input library): the list of attached devices, attach/detach
// events, and Update, which runs the device managers (src's XInputDeviceManager over the XInputDotNetPure pads when
// EnableXInput is set, as it is by default) and then updates every attached device. The host may also attach its own
// InputDevice and set its controls directly.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        private static readonly List<InputDevice> devices = new List<InputDevice>();
        private static readonly List<InputDeviceManager> managers = new List<InputDeviceManager>();
        private static float lastUpdateTime;

        public static string Version { get { return "1.0 (stand-in)"; } }

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;

        /// <summary>Whether Setup adds a device manager for XInput pads.</summary>
        public static bool EnableXInput { get; set; } = true;
        public static bool IsSetup { get; private set; }

        public static ReadOnlyCollection<InputDevice> Devices { get { return devices.AsReadOnly(); } }

        /// <summary>The first attached device that has a control pressed, else the first attached device, else null.</summary>
        public static InputDevice ActiveDevice
        {
            get
            {
                foreach (var d in devices) if (d.AnyButtonIsPressed) return d;
                return devices.Count > 0 ? devices[0] : null;
            }
        }

        /// <summary>Starts over: detaches every device and drops the device managers, then adds the XInput manager.</summary>
        public static void Setup()
        {
            foreach (var d in devices.ToArray()) DetachDevice(d);
            managers.Clear();
            lastUpdateTime = Time.realtimeSinceStartup;
            IsSetup = true;
            if (EnableXInput)
            {
                // The XInput manager is src's class (InControl.XInputDeviceManager), out of this assembly's sight.
                Type xinput = FindType("InControl.XInputDeviceManager");
                if (xinput != null) AddDeviceManager((InputDeviceManager)Activator.CreateInstance(xinput));
            }
        }

        private static Type FindType(string fullName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(fullName, false);
                if (t != null) return t;
            }
            return null;
        }

        public static void AddDeviceManager(InputDeviceManager manager)
        {
            if (!managers.Contains(manager)) managers.Add(manager);
        }

        /// <summary>Polls the device managers and updates the attached devices (last values kept for WasPressed).</summary>
        public static void Update()
        {
            float now = Time.realtimeSinceStartup;
            float delta = now - lastUpdateTime;
            lastUpdateTime = now;
            foreach (var m in managers.ToArray()) m.Update(now, delta);
            foreach (var d in devices.ToArray())
            {
                d.PreUpdate();
                d.Update(now, delta);
            }
        }

        public static void AttachDevice(InputDevice device)
        {
            if (device == null || devices.Contains(device)) return;
            devices.Add(device);
            device.IsAttached = true;
            if (OnDeviceAttached != null) OnDeviceAttached(device);
        }

        public static void DetachDevice(InputDevice device)
        {
            if (device == null || !devices.Remove(device)) return;
            device.IsAttached = false;
            if (OnDeviceDetached != null) OnDeviceDetached(device);
        }
    }
}
