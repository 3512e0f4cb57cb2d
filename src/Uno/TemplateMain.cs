/*
 * Subscribes to the "InputEvent" signal in Awake and removes the subscription in OnDestroy. A
 * press of button X emits the "GameOver" signal.
 */
using UnityEngine;

namespace Uno
{
	public class TemplateMain : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/


		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Awake()
		{
			// The method passed here must match the one in OnDestroy for the unsubscription to
			// find it.
			SignalManager.Instance.SubscribeToSignal<InputEvent>( "InputEvent", OnInputEvent );
		}
		private void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>( "InputEvent", OnInputEvent );
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void OnGUI()
		{
		}

		private void OnInputEvent( InputEvent inputEvent )
		{
			// Only the PRESSED state of button X emits GameOver; other states and all other ids
			// are ignored.
			if ( inputEvent.id == InputEvent.eID.BUTTON_X && InputControl.cast<Button>( inputEvent.control ).state == Button.eState.PRESSED )
			{	
                 SignalManager.Instance.EmitSignal("GameOver");
			}
		}

                 private void InputJoystick(Vector2 joystick)
                 {
                         // print is MonoBehaviour's shortcut for Debug.Log.
                         print(joystick);
                 }
	}
}
