/*
 * Plays a named sound through AudioManager in one of three modes chosen in the inspector: a 2D
 * one-shot, a 3D one-shot at this object's position, or a 3D sound that follows this transform.
 * Only FOLLOW keeps the returned PlaySoundResult. So only a FOLLOW sound can report isPlaying, be
 * halted by Stop, or be stopped when this object is destroyed. Play runs from Awake when
 * m_playOnAwake is set.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

namespace Uno
{
    public class AudioSourceManager : MonoBehaviour
    {
        [SerializeField] string m_soundName = "[None]";
        [SerializeField, Range(0.0f, 1.0f)] float m_volume = 1.0f;
        [SerializeField, Range(0.0f, 2.0f)] float m_pitch = 1.0f;

        public float volume {
            get { return m_volume; }
            set { m_volume = value; }
        }
        public float pitch {
            get { return m_pitch; }
            set { m_pitch = value; }
        }

        public enum eType { ONESHOT_2D, ONESHOT_3D, FOLLOW }
        [SerializeField] eType m_type;
        [SerializeField] bool m_playOnAwake;

        /// <summary>
        /// Set only by FOLLOW playback; stays null in the one-shot modes.
        /// </summary>
        private PlaySoundResult m_soundHandle = null;

        public bool isPlaying {
            // False when no handle exists or the handle has no acting variation.
            get { return m_soundHandle != null && m_soundHandle.ActingVariation != null && m_soundHandle.ActingVariation.IsPlaying; }
        }

        void Awake()
        {
            if (m_playOnAwake)
            {
                Play();
            }
        }

        void OnDestroy()
        {
            // Stops the following sound so it does not outlive this object; only a handle whose
            // sound was played is touched.
            if (m_soundHandle != null && m_soundHandle.SoundPlayed)
            {
                m_soundHandle.ActingVariation.Stop();
            }
        }


        public void Play()
        {
            switch (m_type)
            {
                case eType.ONESHOT_2D:
                    // Volume and pitch are read at call time, so changes made through the
                    // properties apply from the next Play.
                    AudioManager.Instance.PlaySoundOneShot(m_soundName, m_volume, m_pitch);
                    break;
                
                case eType.ONESHOT_3D:
                    AudioManager.Instance.PlaySound3DOneShot(m_soundName, gameObject.transform, m_volume, m_pitch);
                    break;

                case eType.FOLLOW:
                    m_soundHandle = AudioManager.Instance.PlaySound3DFollow(m_soundName, gameObject.transform, m_volume, m_pitch);                     
                    break;
            }
        }

        /// <summary>
        /// Waits one frame, then plays the same way as Play, with log output.
        /// </summary>
        IEnumerator PlayCoroutine()
        {
            yield return null;

            Debug.Log("corrutina " + m_volume + " " + m_pitch + " " + m_soundName);

            switch (m_type)
            {
                case eType.ONESHOT_2D:
                    Debug.Log("Sound fire " + m_volume + " " + m_pitch + " " + m_soundName);
                    AudioManager.Instance.PlaySoundOneShot(m_soundName, m_volume, m_pitch);
                    break;

                case eType.ONESHOT_3D:
                    AudioManager.Instance.PlaySound3DOneShot(m_soundName, gameObject.transform, m_volume, m_pitch);
                    break;

                case eType.FOLLOW:
                    m_soundHandle = AudioManager.Instance.PlaySound3DFollow(m_soundName, gameObject.transform, m_volume, m_pitch);
                    break;
            }
        }

        public void Stop()
        {
            // ONESHOT_2D and ONESHOT_3D have nothing to stop, because no handle is kept for them.
            switch (m_type)
            {
                case eType.ONESHOT_2D:
                    break;

                case eType.FOLLOW:
                    if (m_soundHandle != null && m_soundHandle.SoundPlayed)
                    {
                        m_soundHandle.ActingVariation.Stop();
                    }
                    break;
            }
        }
    }
}
