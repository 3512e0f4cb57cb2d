using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;

namespace CustomLorvavioScript {
    /// <summary>
    /// A simple script that loads the configured main menu scene when a fade out is signalled.
    /// </summary>
    public class ReturnToMainMenu : MonoBehaviour {

        public string mainMenuName;

        private void Awake() {
            // Every FadeOut loads the menu immediately, without waiting for FadeOutComplete.
            SignalManager.Instance.SubscribeToSignal("FadeOut", GoBackToMainMenu);
        }

        private void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal("FadeOut", GoBackToMainMenu);
        }

        public void GoBackToMainMenu() {
            // mainMenuName must match a scene in the build settings.
            SceneManager.LoadScene(mainMenuName);
        }
    }
}
