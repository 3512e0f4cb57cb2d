// Stand-in for UnityEngine.Input (Unity engine, legacy input): keyboard keys, virtual buttons and axes, mouse;
// the host sets their state between frames and the down/up edges last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
    }

    public static partial class Input
    {
        private class State { public bool held; public int downFrame = -1, upFrame = -1; public bool pendingDown, pendingUp; }

        private static readonly Dictionary<string, State> s_Keys = new Dictionary<string, State>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always zero here, whereas Unity reports the device accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }

        internal static void ResetAll() { s_Keys.Clear(); s_Axes.Clear(); mousePosition = Vector3.zero; }

        private static State Get(string name)
        {
            if (!s_Keys.TryGetValue(name, out var s)) s_Keys[name] = s = new State();
            return s;
        }

        /// <summary>Host side: presses or releases a key (a KeyCode name, "mouse 0", or a virtual button such as "Fire1").</summary>
        public static void SetKey(string name, bool down)
        {
            var s = Get(name);
            if (down && !s.held) s.pendingDown = true;
            if (!down && s.held) s.pendingUp = true;
            s.held = down;
        }

        public static void SetKey(KeyCode key, bool down) { SetKey(key.ToString(), down); }

        /// <summary>Host side: sets a virtual axis ("Horizontal", "Vertical", "Mouse X"...).</summary>
        public static void SetAxis(string name, float value) { s_Axes[name] = value; }

        internal static void BeginFrame()
        {
            foreach (var s in s_Keys.Values)
            {
                if (s.pendingDown) { s.downFrame = Time.frameCount; s.pendingDown = false; }
                if (s.pendingUp) { s.upFrame = Time.frameCount; s.pendingUp = false; }
            }
        }

        private static string Name(KeyCode k) { return k.ToString(); }
        private static bool Held(string n) { return s_Keys.TryGetValue(n, out var s) && (s.held || s.upFrame == Time.frameCount && s.downFrame == Time.frameCount); }
        private static bool Down(string n) { return s_Keys.TryGetValue(n, out var s) && s.downFrame == Time.frameCount; }
        private static bool Up(string n) { return s_Keys.TryGetValue(n, out var s) && s.upFrame == Time.frameCount; }

        private static string KeyName(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "space": return "Space";
                case "return": case "enter": return "Return";
                case "escape": return "Escape";
                case "up": return "UpArrow";
                case "down": return "DownArrow";
                case "left": return "LeftArrow";
                case "right": return "RightArrow";
                default: return name.Length == 1 && char.IsDigit(name[0]) ? "Alpha" + name : name;
            }
        }

        public static bool GetKey(KeyCode key) { return Held(Name(key)); }
        public static bool GetKeyDown(KeyCode key) { return Down(Name(key)); }
        /// <summary>
        /// Unknown names read false here, whereas Unity throws an ArgumentException. Only the few
        /// names KeyName maps are translated, so a Unity name such as "left shift" is looked up as
        /// typed.
        /// </summary>
        public static bool GetKey(string name) { return Held(KeyName(name)); }
        public static bool GetKeyDown(string name) { return Down(KeyName(name)); }
        /// <summary>
        /// An unset button reads false here. Unity throws an ArgumentException for a button that is
        /// not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return Held(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Down(buttonName); }
        public static bool GetButtonUp(string buttonName) { return Up(buttonName); }

        /// <summary>
        /// Returns the value from SetAxis unsmoothed, or 0 for an unknown axis. Unity smooths
        /// keyboard axes and throws for an undefined axis.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out var v) ? v : 0f; }
        /// <summary>
        /// Only the sign survives here, so 0.3 gives 1. Unity returns the unsmoothed value, which
        /// stays fractional for analog input.
        /// </summary>
        public static float GetAxisRaw(string axisName) { var v = GetAxis(axisName); return v > 0 ? 1f : v < 0 ? -1f : 0f; }

        public static bool anyKey { get { foreach (var s in s_Keys.Values) if (s.held) return true; return false; } }
    }
}
