/*
 * Runs an animated instructions panel that players page through and dismiss with wand input. Awake
 * subscribes to input and hide signals, Start spawns the optional inset prefab and fires the
 * directions animation, and OnInput then accepts only events from a real player within the lobby's
 * desired count. The trigger and button 2 exit, while button 1 and joystick flicks change page,
 * but paging happens only while the animator rests in one of two idle states. DoneInstructions
 * emits a timer signal unless the hide signal ran first.
 */
using UnityEngine;
using UnityEngine.UI;

using TiltFive;

namespace Uno {
	public class Instructions : MonoBehaviour {

		[SerializeField]
		private Transform m_instructionInsetLocation;

        public const string kInsetPath = "Data/InstructionsInset";
        private InstructionsInset insInset;

        [SerializeField]
        private float m_joystickDeadzone = 0.2f;
        [SerializeField]
		private GameObject m_toDirectionsPrompt, m_toControlsPrompt;

        /// <summary>
        /// Set by HideInstructions; while true, DoneInstructions does not emit kTimerAnim.
        /// </summary>
        public bool m_hideWithoutGame;

        private Animator m_animator;

        /// <summary>
        /// Joystick latch: set once a flick has paged, cleared when x returns inside the deadzone,
        /// so one flick turns exactly one page.
        /// </summary>
        private bool pressed;

        [SerializeField]
        private GameObject insetPrefab;

        private void Awake() {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInput);
            SignalManager.Instance.SubscribeToSignal("kHideInstructions", HideInstructions);
        }

        // Use this for initialization
        void Start () {
            m_animator = GetComponent<Animator>();
            if (insetPrefab != null) {
                // The inset is parented under the inset location but takes the prefab's local
                // scale and position and the location's world rotation.
                GameObject inset = Instantiate(insetPrefab, m_instructionInsetLocation);
                inset.transform.localScale = insetPrefab.transform.localScale;
                inset.transform.localPosition = insetPrefab.transform.localPosition;
                inset.transform.rotation = m_instructionInsetLocation.transform.rotation;
                insInset = inset.GetComponent<InstructionsInset>();
            }
            m_animator.SetTrigger("DirectionsON");
		}

        /// <summary>
        /// The trigger path may already have removed both handlers before this runs.
        /// </summary>
        private void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInput);
            SignalManager.Instance.UnsubscribeToSignal("kHideInstructions", HideInstructions);
        }

        void OnInput(InputEvent inputEvent) {

            // A trigger press exits, stops voice audio and unsubscribes both handlers, so no later
            // input or hide signal reaches this panel.
            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER && inputEvent.playerIndex != PlayerIndex.None 
                && ((int)inputEvent.playerIndex) <= MultiglassesLobby.desiredPlayerCount) {
                // This works because the input devices store a TriggerButton under BUTTON_TRIGGER;
                // any other control type would throw here.
                if (InputControl.cast<TriggerButton>(inputEvent.control).state == Uno.Button.eState.PRESSED) {
                    m_animator.SetTrigger("Exit");
                    AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
                    SignalManager.Instance.UnsubscribeToSignal("kHideInstructions", HideInstructions);
                    SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInput);
                }
            }
            
            // Button 2 also exits and stops voice audio but keeps the subscriptions, so further
            // presses fire Exit again.
            if (inputEvent.id == InputEvent.eID.BUTTON_2 && inputEvent.playerIndex != PlayerIndex.None
                && ((int)inputEvent.playerIndex) <= MultiglassesLobby.desiredPlayerCount) {
                if (InputControl.cast<Button>(inputEvent.control).state == Uno.Button.eState.PRESSED) {
                    m_animator.SetTrigger("Exit");
                    AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
                }
            }

             // Button 1 always pages with direction 1.
             if (inputEvent.id == InputEvent.eID.BUTTON_1 && inputEvent.playerIndex != PlayerIndex.None 
                && ((int)inputEvent.playerIndex) <= MultiglassesLobby.desiredPlayerCount) {
                if (InputControl.cast<Button>(inputEvent.control).state == Uno.Button.eState.PRESSED) {
                    TogglePage(1);
                }
            }

             if (inputEvent.id == InputEvent.eID.JOYSTICK && inputEvent.playerIndex != PlayerIndex.None 
                && ((int)inputEvent.playerIndex) <= MultiglassesLobby.desiredPlayerCount) {
                Vector2 axis = InputControl.cast<Joystick>(inputEvent.control).axis;
                
                // Example with deadzone 0.2: x = -0.7 pages once with direction -1, and x must
                // fall below 0.2 in magnitude before the next flick counts.
                if (Mathf.Abs(axis.x) >= m_joystickDeadzone && !pressed) {
                    pressed = true;
                    TogglePage((int)Mathf.Sign(axis.x));
                }
                else if (Mathf.Abs(axis.x) < m_joystickDeadzone && pressed) {
                    pressed = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when every player from One up to the clamped count is connected and
        /// has a connected right wand; a failed scene-info lookup or manager cast returns false.
        /// </summary>
        bool AllPlayersConnected() {
            ISceneInfo isceneInfo;
            if (!TiltFiveSingletonHelper.TryGetISceneInfo(out isceneInfo)) {
                return false;
            }

            TiltFiveManager2 m_tiltFiveManager = isceneInfo as TiltFiveManager2;
            if (m_tiltFiveManager == null) {
                return false;
            }

            // Example: a desired count of 0 clamps to 1, so only player One is checked, and a
            // count above the supported count is cut down to it.
            PlayerIndex lastPlayer = (PlayerIndex)(int)Mathf.Clamp(MultiglassesLobby.desiredPlayerCount, 1f, m_tiltFiveManager.supportedPlayerCount);
            for (PlayerIndex i = PlayerIndex.One; i <= lastPlayer; i++) {
                if (!Player.IsConnected(i)) { // If a player is not connected, then return false.
                    return false;
                }

                bool val = false;
                // A failed query and a reported disconnect are both treated as not connected.
                if (!Wand.TryCheckConnected(out val, i, ControllerIndex.Right) || !val) { // If the first controller for this player is not connected, return false.
                    return false;
                }
            }

            return true;
        }

        private void TogglePage(int dir) {
            // Only layer 0 is checked; during a transition neither idle name matches and the
            // request is dropped. Either direction flips between the two pages, and dir reaches
            // only the inset.
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("DirectionsIdle")) {
                m_animator.SetTrigger("DirectionsToControls");
                if (insInset != null) insInset.TogglePage(dir);
            }
            else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("ControlsIdle")) {
                m_animator.SetTrigger("ControlsToDirections");
                if (insInset != null) insInset.TogglePage(dir);
            }
        }

        [ContextMenu("DoneInstructionsManually")]
        private void DoneInstructionsManually() {
            m_animator.SetTrigger("Exit");
        }

		public void DoneInstructions () {
            if (!m_hideWithoutGame) {
                SignalManager.Instance.EmitSignal("kTimerAnim");
            }
        }

        /// <summary>
        /// Marks the panel as hidden first so the exit path skips the timer signal.
        /// </summary>
        private void HideInstructions() {
            m_hideWithoutGame = true;
            m_animator.SetTrigger("Exit");
        }
    }
}
