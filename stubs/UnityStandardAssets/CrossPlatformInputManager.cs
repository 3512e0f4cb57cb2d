// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets' input wrapper
// over keyboard, gamepad and touch controls): on a standalone build it reads UnityEngine.Input's virtual buttons and
// axes, which the host sets.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static float GetAxisRaw(string name) { return Input.GetAxisRaw(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }
        public static Vector3 mousePosition { get { return Input.mousePosition; } }
    }
}
