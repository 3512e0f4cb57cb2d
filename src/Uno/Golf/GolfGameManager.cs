/*
 * Runs the golf scene's top-level flow. It keeps one instance, subscribes to SignalManager game
 * events and GolfSignal course events one frame after Start, and then loads the chosen theme.
 * Theme blocks announce themselves through kAddBlock and are chained along z. Input events become
 * GolfSignal swing, test-toggle and joystick values. StartGame sets up the manifest, and GameOver
 * exits after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
	public class GolfGameManager : MonoBehaviour
	{
		/// <summary>
		/// The state is stored by SetGolfState, but none of the Update cases acts on it.
		/// </summary>
		private enum eGolfState
		{
			kPreGame,
			kInitGame,
			kGame,
			kGameOver
		}
		private static GolfGameManager s_instance;

		[SerializeField]
		private string m_assetBundle;

		[SerializeField]
		Transform m_onScreenScoreBoard;
		[SerializeField]
		Transform m_offscreenScoreBoard;
		[SerializeField]
		Transform m_scoreBoard;
		[SerializeField]
		Transform m_countdown;

		[SerializeField]
		Transform m_cameraUnityOffset;

		[SerializeField]
		Transform m_blockParent;

		[SerializeField]
		List<ThemeLayout> m_themes = new List<ThemeLayout>();

		[SerializeField]
		bool UseDebugTheme;

		[SerializeField]
		ThemeLayout DebugTheme;


		public GolfManifest m_manifest;

		public float Trigger;

		public static bool UseRelativeControls = true;

		/// <summary>
		/// The latest joystick axis, with x negated in OnInputEvent.
		/// </summary>
		public Vector2 Joystick = Vector2.zero;

		[SerializeField]
		int LockToThemeIndex;

		public static GolfGameManager instance
		{
			get
			{
				return s_instance;
			}
		}

		bool m_BTestState = false;

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("InitializeGame", OnInitialize);
			SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
			SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

			SignalManager.Instance.UnsubscribeToSignal("CountdownEnter", OnCountdownEnter);
			GolfSignal.Instance.UnsubscribeToSignal<float, Transform>("kAddBlock", OnAddBlock);
		}

		/// <summary>
		/// The first instance claims the singleton, and any later one destroys its own GameObject.
		/// </summary>
		void Awake()
		{
			if (s_instance == null)
			{
				s_instance = this;
			}
			else if (s_instance != this)
            {
				Destroy(gameObject);
            }
		}

		private void Start()
		{
			Application.targetFrameRate = 60;
			StartCoroutine(SafeStart());
			m_golfState = eGolfState.kPreGame;

			GolfSignal.Instance.EmitSignal("kRefreshTargets");
		}

		IEnumerator SafeStart()
		{
			// Resumes on the next frame, so the subscriptions and theme loading happen one frame
			// after Start.
			yield return null;
			SignalManager.Instance.SubscribeToSignal("InitializeGame", OnInitialize);
			SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
			SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

			GolfSignal.Instance.SubscribeToSignal<float, Transform>("kAddBlock", OnAddBlock);

			SignalManager.Instance.SubscribeToSignal("CountdownEnter", OnCountdownEnter);
			print("Attempting to load manifest...");
			// The course blocks load once kAddBlock is heard, so each block is laid after the ones before it.
			(UseDebugTheme ? DebugTheme : m_themes[LockToThemeIndex]).LoadTheme();
		}

		// Update is called once per frame
		void Update()
		{
			// GolfSignal is driven from here with the frame's delta time, so its timed work
			// advances only while this manager updates.
			GolfSignal.Instance.GameUpdate(Time.deltaTime);

			switch (m_golfState)
			{
				case eGolfState.kPreGame:

					break;

				case eGolfState.kInitGame:

					break;

				case eGolfState.kGame:

					break;

				case eGolfState.kGameOver:

					break;
			}
		}

		/// <summary>
		/// A trigger press becomes kSwingTrigger. The locate-table button flips the B-test state
		/// and broadcasts the new value. Joystick events store the axis.
		/// </summary>
		void OnInputEvent(InputEvent inputEvent)
		{
			if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
			{
				TriggerButton button = InputControl.cast<TriggerButton>(inputEvent.control);
				if (button.state == Button.eState.PRESSED)
				{
					GolfSignal.Instance.EmitSignal("kSwingTrigger");
				}
			}

			if (inputEvent.id == InputEvent.eID.BUTTON_LOCATE_TABLE)
			{
				Button button = InputControl.cast<Button>(inputEvent.control);
				if (button.state == Button.eState.PRESSED)
				{
					m_BTestState = !m_BTestState;
					GolfSignal.Instance.EmitSignal<bool>("kSetBTest", m_BTestState);
				}
			}

			if (inputEvent.id == InputEvent.eID.JOYSTICK)
			{
				Joystick = InputControl.cast<Joystick>(inputEvent.control).axis;
				// The x axis is mirrored before anything reads Joystick.
				Joystick.x = -Joystick.x;
			}
		}

		void OnInitialize()
		{
			SetGolfState(eGolfState.kInitGame);
		}

		void MoveScoreboard()
		{
        }



		void OnStartGame()
		{
			SetGolfState(eGolfState.kGame);
			// The start is re-emitted on GolfSignal for golf-side listeners before the manifest
			// sets up the course.
			GolfSignal.Instance.EmitSignal("StartGame");
			if (m_manifest != null)
			{
				m_manifest.SetupGolf();
			}
			else
            {
				Debug.LogError("Failed to load manifest");
            }
        }

		void OnCountdownEnter()
        {
			GolfSignal.Instance.EmitSignal("kMakeGolferAppear");
        }

		void OnGameOver()
		{
			SetGolfState(eGolfState.kGameOver);
			StartCoroutine(QuitGame());
		}

		IEnumerator QuitGame()
		{
			// Waits four seconds after game over before asking to exit, so end-of-game pop-ups can
			// play out.
			yield return new WaitForSeconds(4.0f);

			SignalManager.Instance.EmitSignal("ExitGame");
		}

		//
		// Utility Functions
		//

		private eGolfState m_golfState;

		void SetGolfState(eGolfState _state)
		{
			m_golfState = _state;
		}

		/// <summary>
		/// Running z offset where the next course block starts. It is the sum of the lengths of all
		/// blocks added so far.
		/// </summary>
		float m_lastBlockPosition = 0;

		/// <summary>
		/// Chains blocks end to end along z in the order their kAddBlock signals arrive. With
		/// lengths 10 then 15, the first block is shifted by 0, the second by 10 and a third by 25.
		/// </summary>
		void OnAddBlock(float _length, Transform _entry)
		{
			// SetParent keeps the world position here, so the z offset below is added to the
			// block's own world z.
			_entry.SetParent(m_blockParent);
			Vector3 v3 = _entry.position;
			v3.z += m_lastBlockPosition;
			m_lastBlockPosition += _length;
			_entry.position = v3;
		}
	}
}
