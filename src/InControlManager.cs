/*
 * Starts the InControl input system and logs its version and each device as it attaches or
 * detaches. Input is polled from FixedUpdate, so device state refreshes at the physics rate rather
 * than once per rendered frame.
 */
using UnityEngine;
using InControl;

public class InControlManager : MonoBehaviour
{
    void Start()
    {
        InputManager.Setup();
        InputManager.OnDeviceAttached += inputDevice => Debug.Log("Attached: " + inputDevice.Name);
        InputManager.OnDeviceDetached += inputDevice => Debug.Log("Detached: " + inputDevice.Name);
        Debug.Log("InControl (version " + InputManager.Version + ")");
    }

    void FixedUpdate()
    {
        InputManager.Update();
    }

}
