/*
 * Shows a pause panel and handles its input, all through SignalManager signals subscribed in
 * Awake. PauseGame and UnpauseGame show or hide the panel, turn panel input on or off, and stop or
 * restart the timer. While the panel has input, BUTTON_1 resumes and BUTTON_2 fades out, and the
 * FadeOutComplete that follows loads MainMenu. A player disconnection pauses with a reconnect
 * sprite, and resuming is refused until all players are connected again.
 */
using Uno;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace CustomLorvavioScript
{
    public class PauseGame : MonoBehaviour
    {
        public const string kInsetPath = "Data/InstructionsInset";
        /// <summary>
        /// True only while the panel is open; it gates both panel input and the MainMenu load on
        /// fade completion.
        /// </summary>
        private bool _enableInput;
        /// <summary>
        /// Set from the first disconnection until T5AllPlayersConnected; while set, BUTTON_1 cannot
        /// resume.
        /// </summary>
        private bool _waitingForPlayers = false;

        public GameObject panel;

        public GameObject PauseSprite;
        public GameObject ReconnectSprite;


        public Animator m_animator;

        void Awake()
        {
            // Subscribing in Awake means pause and disconnection signals are handled even before
            // Start.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInput);
            SignalManager.Instance.SubscribeToSignal("FadeOutComplete", OnFadeComplete);
            SignalManager.Instance.SubscribeToSignal("PauseGame", Pause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", Unpause);
            SignalManager.Instance.SubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", OnPlayerDisconnected);
            SignalManager.Instance.SubscribeToSignal("T5AllPlayersConnected", OnAllPlayersConnected);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInput);
            SignalManager.Instance.UnsubscribeToSignal("FadeOutComplete", OnFadeComplete);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", Pause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", Unpause);
            SignalManager.Instance.UnsubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", OnPlayerDisconnected);
            SignalManager.Instance.UnsubscribeToSignal("T5AllPlayersConnected", OnAllPlayersConnected);
        }

        public void Pause()
        {
            panel.SetActive(true);
            _enableInput = true;
            SignalManager.Instance.EmitSignal("StopTimer");
        }

        public void Unpause()
        {
            _enableInput = false;
            panel.SetActive(false);
            SignalManager.Instance.EmitSignal("StartTimer");
        }

        public void OnFadeComplete()
        {
            // FadeOutComplete signals raised while the panel is closed are ignored, so only the
            // fade started from the pause panel leaves the scene.
            if (!_enableInput)
                return;
            // The pause (timeScale 0) is lifted first, so it does not carry into MainMenu.
            SignalManager.Instance.EmitSignal("UnpauseGame");
            SceneManager.LoadScene("MainMenu");
        }

        private void OnInput(InputEvent inputEvent)
        {
            if (!_enableInput)
                return;

            if (inputEvent.id == InputEvent.eID.BUTTON_2)
            {
                if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                {
                    m_animator.SetTrigger("Exit");
                    if (AudioManager.Instance != null)
                        AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
                    // Starts the fade; the scene change happens later, in OnFadeComplete.
                    SignalManager.Instance.EmitSignal("FadeOut");
                }
            }
            else if (inputEvent.id == InputEvent.eID.BUTTON_1)
            {
                if (!_waitingForPlayers && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                {
                    m_animator.SetTrigger("Exit");
                    if (AudioManager.Instance != null)
                        AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
                    // Resumes through the signal rather than calling Unpause directly, so every
                    // subscriber to UnpauseGame, Unpause included, reacts.
                    SignalManager.Instance.EmitSignal("UnpauseGame"); 
                    
                }
            }
        }

        private void OnPlayerDisconnected(T5_DisconnectionEvent obj)
        {
            // Repeated disconnections while already waiting do not pause again.
            if (_waitingForPlayers)
                return;
            _waitingForPlayers = true;
            PauseSprite.SetActive(false);
            ReconnectSprite.SetActive(true);
            SignalManager.Instance.EmitSignal("PauseGame");
        }

        private void OnAllPlayersConnected()
        {
            // Restores the pause sprite but leaves the game paused; the player still has to press
            // BUTTON_1 to resume.
            if (!_waitingForPlayers)
                return;
            _waitingForPlayers = false;
            PauseSprite.SetActive(true);
            ReconnectSprite.SetActive(false);
        }
    }
}
