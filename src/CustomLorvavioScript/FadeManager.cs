using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Uno;

namespace CustomLorvavioScript {
    /// <summary>
    /// Fade manager that tweens a blocking image between a faded-in and a faded-out color to create screen transitions.
    /// </summary>
    public class FadeManager : MonoBehaviour {

        public Image blockingImage;
        public Color fadedOutColor;
        public Color fadedInColor;
        public float fadeTimer = 0.1f;

        private void Awake() {
            // Subscribing in Awake and unsubscribing in OnDestroy keeps the handlers registered
            // while the object is disabled, so fades still run from an inactive state.
            SignalManager.Instance.SubscribeToSignal("FadeOut", FadeOut);
            SignalManager.Instance.SubscribeToSignal("FadeIn", FadeIn);
        }

        private void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal("FadeOut", FadeOut);
            SignalManager.Instance.UnsubscribeToSignal("FadeIn", FadeIn);
        }

        /// <summary>
        /// Tweens the blocking image to the faded-out color and emits FadeOutComplete once the fade time has passed.
        /// </summary>
        public void FadeOut() {
            // The tween and the completion signal share fadeTimer, so listeners of FadeOutComplete
            // fire when the color should have arrived.
            blockingImage.DOColor(fadedOutColor, fadeTimer);
            StartCoroutine(SendMessage(fadeTimer, "FadeOutComplete"));
            // Instructions are hidden at the start of the fade, not after it completes.
            SignalManager.Instance.EmitSignal("kHideInstructions");
        }

        /// <summary>
        /// Tweens the blocking image to the faded-in color and emits FadeInComplete once the fade time has passed.
        /// </summary>
        public void FadeIn() {
            blockingImage.DOColor(fadedInColor, fadeTimer);
            StartCoroutine(SendMessage(fadeTimer, "FadeInComplete"));
        }

        /// <summary>
        /// A means to maintain the proper fade method name during transition for people who want to not distinguish screen transitions between
        /// fade to black and fade out.
        /// NOTE: Mainly a pass through to FadeOut
        /// </summary>
        public void FadeToBlack() {
            FadeOut();
        }

        /// <summary>
        /// Emits signalName after timeWaiting seconds of real time, so a fade started while paused
        /// (timeScale 0) completes too.
        /// </summary>
        private IEnumerator SendMessage(float timeWaiting, string signalName) {

            yield return new WaitForSecondsRealtime(timeWaiting);

            SignalManager.Instance.EmitSignal(signalName);
        }
    }
}
