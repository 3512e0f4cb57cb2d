using UnityEngine;


public class SimpleExample : MonoBehaviour
{
    public GameObject target;

    /// <summary>
    /// Two devices using the FPS profile, bound to joystick indices 0 and 1.
    /// </summary>
    InControl.InputDevice pad0 = new InControl.UnityInputDevice( new InControl.FPSProfile(), 0 );
    InControl.InputDevice pad1 = new InControl.UnityInputDevice( new InControl.FPSProfile(), 1 );


    // Use this for initialization
    void Start()
    {
		// Setup has to come before AttachDevice.
		InControl.InputManager.Setup();

		InControl.InputManager.AttachDevice( pad0 );
		InControl.InputManager.AttachDevice( pad1 );
		
		Debug.Log( "InControl (version " + InControl.InputManager.Version + ")" );
    }


    // Update is called once per frame
    void Update()
    {
		// Manually update InControl to avoid raceconditions caused by script
		// execution order :(
		InControl.InputManager.Update();

        // Logs both stick axes of both pads every frame.
        Debug.Log(pad0.LeftStickX.Value + "\n" + pad0.LeftStickY.Value + "\n" + pad1.LeftStickX.Value + "\n" + pad1.LeftStickY.Value + "\n");
    }
}
