/*
 * Plays every configured sound when the inherited damage check passes, using positional playback
 * at this transform or plain playback for each entry.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Uno {
    [RequireComponent(typeof(Rigidbody))]
    public class AudioReaction : DamageReaction {

        [System.Serializable]
        public class ReactSound {
            public string name;
            public float volume;
            public bool is3D;
        }

        /// <summary>
        /// Entries play in array order, each with its own volume; an entry with is3D set passes
        /// this object's transform to the 3D call.
        /// </summary>
        [SerializeField] public ReactSound[] m_reactSounds;

        AudioManager m_audioManager;

        public override void React(GameObject caller) {
            foreach (ReactSound reactSound in m_reactSounds) {
                if (reactSound.is3D) {
                    AudioManager.Instance.PlaySound3D(reactSound.name, transform, reactSound.volume);
                }
                else {
                    AudioManager.Instance.PlaySound(reactSound.name, reactSound.volume);
                }
            }
        }
    }
}
