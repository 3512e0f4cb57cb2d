/*
 * Turns joystick input into a clamped lure cursor, broadcasts its position, and drives game start,
 * hook use and game over. Start waits one frame before subscribing, creating the hook object and
 * emitting SetupShell. Each Update reads FishStateManager's state: in game the stored joystick
 * moves the cursor, in game over the joystick is treated as zero so the cursor glides to rest, and
 * other states leave it alone. Trigger presses start the game from the shell or use the hook in
 * play, and GameOver leads to ExitGame 4 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class FishingPole : MonoBehaviour
	{
		/// <summary>
		/// Holds the last joystick axis from OnInputEvent. Update reads it each frame, so it keeps
		/// its value until the next joystick event.
		/// </summary>
		public Vector2 m_joystick = Vector2.zero;
		[SerializeField]
		private string m_assetBundle = null;
		[SerializeField]
		private GameObject m_lureParent = null;

		private Vector2 m_cursorForce = Vector2.zero;
		private Vector2 m_cursorVelocity = Vector2.zero;

		[SerializeField, Range(0f, 10f)]
		private float m_cursorForcePower = 1f;
		[SerializeField, Range(0f, 10f)]
		private float m_cursorForceMax = 0.1f;
		[SerializeField, Range(0f, 10f)]
		private float m_cursorVelocityMax = 0.1f;
		[SerializeField, Range(0f, 1f)]
		private float m_cursorDampen = 0.1f;

		private Vector3 m_lastCursorPosition = Vector3.zero;
		private Vector3 m_currentCursorPosition = Vector3.zero;
		private Vector3 m_motionVector = Vector3.zero;

		public FishingManifest m_manifest = null;

		[SerializeField]
		private Transform m_virtualCursor = null;
		[SerializeField]
		private Vector3 m_cursorWorldSize = new Vector3(5f, 0f, 5f);
		private bool m_toggleWand = false;
		[SerializeField]
		private GameObject HookBlueprint = null;

		private bool m_hookCanBeBaited = false;

		public Transform m_cameraUnityOffset = null;


		[SerializeField]
		private Transform m_scoreBoard = null;
		[SerializeField]
		private Transform m_countdown = null;

		private bool m_playing = false;
		private bool m_ignoreInput = false;
		/// <summary>
		/// Static, so it is shared by every instance. OnGameOver sets it, and StartUp and the
		/// kStateInitGame state clear it.
		/// </summary>
		public static bool GameEnding = false;


		private void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
			SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
			FishSignal.Instance.UnsubscribeToSignal("kHookFull", PullUpHook);

			SignalManager.Instance.UnsubscribeToSignal ("CounterWarning", OnRunningOutOfTime);
		}

		void Start()
		{
			Application.targetFrameRate = 60;

			StartCoroutine(SafeStart());
		}

		/// <summary>
		/// Yielding once delays subscription and setup to the next frame.
		/// </summary>
		private IEnumerator SafeStart()
		{
			yield return null;
			StartUp();
		}

		private void StartUp()
		{
			SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
			SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
			FishSignal.Instance.SubscribeToSignal("kHookFull", PullUpHook);

			SignalManager.Instance.SubscribeToSignal ("CounterWarning", OnRunningOutOfTime);

			GameObject newHookManager = Instantiate(HookBlueprint, transform);

			FishSignal.Instance.EmitSignal("SetupShell");
			GameEnding = false;

			// Play intro...
			FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kStartGame);

			// Initiate general commentary.
			StartCoroutine(PlayGeneralCommentary());
		}

		private void OnRunningOutOfTime()
		{
		}

		/// <summary>
		/// Restarts itself after a random 15 to 20 s, so the loop runs for as long as this
		/// behaviour's coroutines run.
		/// </summary>
		private IEnumerator PlayGeneralCommentary()
		{
			yield return new WaitForSeconds(Random.Range(15f, 20f));

			StartCoroutine(PlayGeneralCommentary());
		}

		private void DoLaugh()
		{
		}

		private void Update()
		{
			// Both flags are rebuilt from the state every frame, so any state not listed leaves
			// the cursor still.
			m_playing = false;
			m_ignoreInput = false;

			switch(FishStateManager.instance.GameState)
			{
				case FishStateManager.eFishStates.kStateInitGame:
					GameEnding = false;
					break;

				case FishStateManager.eFishStates.kStateGame:
					m_playing = true;
					m_ignoreInput = false;
					break;

				case FishStateManager.eFishStates.kStateGameOver:
					m_playing = true;
					m_ignoreInput = true;
					break;

				case FishStateManager.eFishStates.kStateShell:
					break;
			}

			if (m_playing)
			{
				Vector2 joystick = m_joystick;

				if (m_ignoreInput)
				{
					joystick = Vector2.zero;
				}
				
				m_lastCursorPosition = m_currentCursorPosition;
				// Time.deltaTime is applied here and again when force is added to velocity.
				// Joystick (1, 0) at 60 fps with power 1 gives a force of about 0.0167, then a
				// velocity gain of about 0.00028 that frame.
				m_cursorForce = joystick * m_cursorForcePower * Time.deltaTime;
				m_cursorForce.x = Mathf.Clamp(m_cursorForce.x, -m_cursorForceMax, m_cursorForceMax);
				m_cursorForce.y = Mathf.Clamp(m_cursorForce.y, -m_cursorForceMax, m_cursorForceMax);

				m_cursorVelocity += m_cursorForce * Time.deltaTime;

				Vector2 refVec = Vector2.zero;
				// refVec starts at zero every frame, so SmoothDamp carries no state between
				// frames. It pulls the cursor velocity toward zero with smooth time m_cursorDampen
				// before the clamp.
				m_cursorVelocity = Vector2.SmoothDamp(m_cursorVelocity, Vector2.zero, ref refVec, m_cursorDampen, Mathf.Infinity, Time.deltaTime);
				m_cursorVelocity.x = Mathf.Clamp(m_cursorVelocity.x, -m_cursorVelocityMax, m_cursorVelocityMax);
				m_cursorVelocity.y = Mathf.Clamp(m_cursorVelocity.y, -m_cursorVelocityMax, m_cursorVelocityMax);

				Vector3 cursorForce = new Vector3(m_cursorForce.x, 0f, m_cursorForce.y);
				Vector3 virtualCursorPos = m_virtualCursor.localPosition;
				virtualCursorPos.x += m_cursorVelocity.x;
				virtualCursorPos.z += m_cursorVelocity.y;

				// The local cursor stays within -1 to 1 on x and z. Scaling by m_cursorWorldSize,
				// (5, 0, 5) by default, maps this to -5 to 5 with y at 0.
				if (virtualCursorPos.x > 1f)
					virtualCursorPos.x = 1f;
				else
					if (virtualCursorPos.x < -1f)
						virtualCursorPos.x = -1f;

				if (virtualCursorPos.z > 1f)
					virtualCursorPos.z = 1f;
				else
					if (virtualCursorPos.z < -1f)
						virtualCursorPos.z = -1f;

				m_virtualCursor.localPosition = virtualCursorPos;
				Vector3 wsPos = virtualCursorPos;
				wsPos.Scale(m_cursorWorldSize);
				m_currentCursorPosition = wsPos;
				// This frame's change in world position. It is the payload of UseHook, and any
				// non-zero change tells the help controller the lure moved.
				m_motionVector = m_currentCursorPosition - m_lastCursorPosition;

				if (m_motionVector != Vector3.zero)
				{
					FishSignal.Instance.EmitSignal("kHelpPlayerMovedLure");
				}

				FishSignal.Instance.EmitSignal("MoveLureCursor", wsPos);
				// Sends the clamped force rather than the velocity, along with the world size.
				FishSignal.Instance.EmitSignal("ApplyHookForce", cursorForce, m_cursorWorldSize);

				FishSignal.Instance.EmitSignal("kUpdateHelpPos", wsPos);
			}
		}

		private void OnInputEvent(InputEvent inputEvent)
		{
			if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
			{
				if (InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.PRESSED)
				{
					// Trigger presses in any other state are ignored.
					switch (FishStateManager.instance.GameState)
					{
						case FishStateManager.eFishStates.kStateShell:
							FishStateManager.instance.SetState(FishStateManager.eFishStates.kStateInitGame);
							break;

						case FishStateManager.eFishStates.kStateGame:
							PullUpHook();
							break;
					}
				}
			}
			else
			{
				if (inputEvent.id == InputEvent.eID.BUTTON_PRIMARY)
				{
					if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
					{
						m_toggleWand = !m_toggleWand;
						print("Toggle wand: " + m_toggleWand);
					}
				}
				else
				{
					if (inputEvent.id == InputEvent.eID.JOYSTICK)
					{
						m_joystick = InputControl.cast<Joystick>(inputEvent.control).axis;
					}
				}
			}
		}

		/// <summary>
		/// Also the kHookFull handler, so a carp detected by FishingHand uses the hook just as a
		/// trigger press would.
		/// </summary>
		private void PullUpHook()
		{
			FishSignal.Instance.EmitSignal("UseHook", m_motionVector);
		}

		/// <summary>
		/// m_manifest is optional, and StartCounter is emitted either way.
		/// </summary>
		private void OnStartGame()
		{
			FishStateManager.instance.SetState(FishStateManager.eFishStates.kStateGame);

			if (m_manifest != null)
			{
				m_manifest.SetupFishing();
			}
			SignalManager.Instance.EmitSignal("StartCounter");
		}

		private void OnGameOver()
		{
			GameEnding = true;

			// kStateGameOver keeps Update moving the cursor, with input zeroed, until ExitGame.
			FishStateManager.instance.SetState(FishStateManager.eFishStates.kStateGameOver);

			StartCoroutine(QuitGame());
		}

		private IEnumerator QuitGame()
		{
			// Let comment end before quitting, doesn't count toward score delay.
			yield return new WaitForSeconds(4f);

			SignalManager.Instance.EmitSignal("ExitGame");
		}
	}
}
