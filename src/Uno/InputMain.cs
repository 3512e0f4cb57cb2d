/*
 * Builds a text readout of input state each frame and writes it to a UI Text. The readout shows
 * the device's string form, then one line per event in the input manager's event list with its id,
 * control type and value, then the legacy Submit and Cancel button states. It reads the
 * InputManager found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
	public class InputMain : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] private Text m_text;

		private InputManager m_inputManager;

		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Awake()
		{
			m_inputManager = FindObjectOfType<InputManager>();
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void Update()
		{
			// m_inputManager is the scene's input manager, found on Awake; without one the readout
			// stays blank.
			if (m_inputManager != null)
			{
				// The string is rebuilt from empty each frame, so lines never pile up across
				// frames.
				string text = "";
				text += "INPUT MANAGER" + "\n";
				// Two newlines separate the device description from the event list.
				text += m_inputManager.inputDevice.ToString() + "\n\n";

				for (int i = 0; i < m_inputManager.events.Count; ++i)
				{
					InputEvent inputEvent = m_inputManager.events[i];
					text += inputEvent.id.ToString() + " (" + inputEvent.control.type.ToString() + "): ";

					// Each control type reports its own value: a button shows its state, and a
					// trigger or joystick shows its axis. Any other type leaves the line with only
					// the id and type.
					switch (inputEvent.control.type)
					{
						case InputControl.eType.BUTTON:
							text += InputControl.cast<Button>(inputEvent.control).state.ToString();
						break;

						case InputControl.eType.TRIGGER:
							text += InputControl.cast<Trigger>(inputEvent.control).axis.ToString();
						break;

						case InputControl.eType.JOYSTICK:
							text += InputControl.cast<Joystick>(inputEvent.control).axis.ToString();
						break;
					}

					text += "\n";
				}
				text += "\n";

				string buttonText = "Submit";
				// Input.GetButton reads the legacy Input Manager entries named Submit and Cancel
				// and is true while the button is held; a name that is not defined there throws.
				text += string.Format("{0}: {1}\n", buttonText, Input.GetButton(buttonText));
				buttonText = "Cancel";
				text += string.Format("{0}: {1}\n", buttonText, Input.GetButton(buttonText));
				m_text.text = text;
			}
		}
	}
}
