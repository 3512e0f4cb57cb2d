using UnityEngine;
using Uno;

namespace CustomLorvavioScript {
    /// <summary>
    /// Simple method to initialize a sound from the Uno.AudioManager
    /// </summary>
    public class PlayAudioFamily : MonoBehaviour {

        public string AudioName;

        /// <summary>
        /// Stopping the VO channel first means only one voice clip plays at a time.
        /// </summary>
        public void PlayAudioFamilyElement() {
            AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
            AudioManager.Instance.PlaySoundChannel(AudioName, AudioManager.eChannel.VO);
        }

    }
}
