/*
 * Number keys 1 through 0 each fire one test action per press, checked every frame. The actions
 * emit help signals, play or stop sounds and audio channels, start or stop controller rumble, and
 * drive an AudioSourceManager on the same object. It also listens for the "InputEvent" signal, and
 * a press of button A or B spawns a points-text prefab at the tester object's position showing
 * +200 or -200. The subscription is made one frame after Start begins and is removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using TiltFive;
using Input = UnityEngine.Input;

namespace Uno
{
	public class ActionPrototype : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] private Transform m_origin;
		[SerializeField] private GameObject m_tester;

		[SerializeField] private GameObject m_wandGameObjectA;
		[SerializeField] private GameObject m_wandGameObjectB;
		[SerializeField] private GameObject m_wandGameObjectC;
		[SerializeField] private GameObject m_wandGameObjectD;
		[SerializeField] [Range(0, 100)] private int m_x = 10;
		[SerializeField] [Range(0, 100)] private int m_y = 10;
		[SerializeField] [Range(40, 120)] private int m_width = 80;
		[SerializeField] [Range(20, 120)] private int m_height = 30;
		[SerializeField] [Range(5, 40)] private int m_spaceX = 10;
		[SerializeField] [Range(5, 40)] private int m_spaceY = 10;
		[SerializeField][Range(5,15)] private int m_numRow = 10;

		[SerializeField] private TMPro.TextMeshPro m_text;
		[SerializeField] private PointsTextNew m_pointsText;

		private bool m_active = true;

		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private IEnumerator Start()
		{
			// Yielding null defers the subscription to the next frame, after the Start calls of
			// the other objects in the scene that frame have run.
			yield return null;
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}
		private void OnDestroy()
		{
			// The signal name and method here match the subscription exactly, so the manager stops
			// calling into this object once it is destroyed.
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/

		private void Update()
		{
			// GetKeyDown is true only on the frame the key goes down, so holding a key fires its
			// action once; each key is tested on its own, so several actions can fire in the same
			// frame.
			if (Input.GetKeyDown(KeyCode.Alpha1))
				SignalManager.Instance.EmitSignal("HelpStart01");

			if (Input.GetKeyDown(KeyCode.Alpha2))
				SignalManager.Instance.EmitSignal("HelpStop01");

			if (Input.GetKeyDown(KeyCode.Alpha3))
				AudioManager.Instance.PlaySoundOneShot("PushPopVO_Zombie");
	
			if (Input.GetKeyDown(KeyCode.Alpha4))
				InputManager.Instance.inputDevice.StartRumble(1.0f);

			if (Input.GetKeyDown(KeyCode.Alpha5))
				InputManager.Instance.inputDevice.StopRumble();
				 
			if (Input.GetKeyDown(KeyCode.Alpha6))
                AudioManager.Instance.PlaySoundChannel("VO_TimesUp", AudioManager.eChannel.VO);
                
			if (Input.GetKeyDown(KeyCode.Alpha7))
                AudioManager.Instance.PlaySoundChannel("MiniGames_GameOver", AudioManager.eChannel.VO);

			// The AudioSourceManager is looked up on each press and must sit on this same
			// GameObject.
			if (Input.GetKeyDown(KeyCode.Alpha8))
				GetComponent<AudioSourceManager>().Play();

			if (Input.GetKeyDown(KeyCode.Alpha9))
				GetComponent<AudioSourceManager>().Stop();

			if (Input.GetKeyDown(KeyCode.Alpha0))
                AudioManager.Instance.StopChannel(AudioManager.eChannel.AUDIENCE);
		}

		public void OnInputEvent(InputEvent inputEvent)
		{
			// Only the PRESSED state spawns anything; the cast to Button relies on A and B events
			// carrying a button control.
			if (inputEvent.id == InputEvent.eID.BUTTON_A && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
			{
				// Instantiate copies the prefab at the tester's world position with no rotation,
				// and points is set on the copy right away, before that copy's Start runs.
				PointsTextNew pointObject = Instantiate(m_pointsText, m_tester.transform.position, Quaternion.Euler(0, 0, 0));
				pointObject.points = 200;
			}

			else if (inputEvent.id == InputEvent.eID.BUTTON_B && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
			{
				PointsTextNew pointObject = Instantiate(m_pointsText, m_tester.transform.position, Quaternion.Euler(0, 0, 0));
				// Button B takes the same spawn path with the negative value -200.
				pointObject.points = -200;
			}
		}
	}
}
