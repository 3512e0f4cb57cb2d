/*
 * Drives an AudioSource through a small state machine: PLAY starts the clip if needed and fades
 * volume in, PAUSE silences and pauses it, and STOP fades it out before settling on INACTIVE.
 * Play, Pause and Stop only set the state, and Update does the work each frame. Start assigns the
 * initial state, so a Play call made before Start is replaced by the m_playOnAwake choice.
 */
using UnityEngine;

namespace Framework
{
    public class MusicPlayer : MonoBehaviour
    {
        public enum eState
        {
            INACTIVE,
            PLAY,
            PAUSE,
            STOP
        }

        [SerializeField] [Range(0, 1)] private float m_maxVolume;
        [SerializeField] [Range(0.01f, 5)] private float m_fadeInTime;
        /// <summary>
        /// The 0.01 lower bound on both fade times keeps the 1/time rates in Update finite when set
        /// in the inspector.
        /// </summary>
        [SerializeField] [Range(0.01f, 5)] private float m_fadeOutTime;
        [SerializeField] private bool m_playOnAwake;

        private eState m_state;
        public eState state
        {
            get { return m_state; }
            set
            {
                m_state = value;
            }
        }

        private AudioSource m_audioSource;
        /// <summary>
        /// Fade level from 0 to 1; the source's actual volume is this times m_maxVolume.
        /// </summary>
        private float m_volume;

        //-------------------------------------------------
        void Start()
        {
            m_audioSource = GetComponent<AudioSource>();
            state = m_playOnAwake ? eState.PLAY : eState.INACTIVE;
            m_volume = 0;
        }

        void Update()
        {
            switch (m_state)
            {
                case eState.PLAY:
                    if (!m_audioSource.isPlaying)
                        m_audioSource.Play();
                    // With a 2 s fade-in the level rises 0.5 per second, so after 1 s at
                    // m_maxVolume 0.8 the source plays at 0.4.
                    m_volume += (1 / m_fadeInTime) * Time.deltaTime;
                    m_volume = Mathf.Clamp01(m_volume);
                    m_audioSource.volume = m_volume * m_maxVolume;
                    break;
                case eState.PAUSE:
                    // m_volume is kept, so returning to PLAY resumes from the level reached before
                    // the pause instead of fading in from zero.
                    m_audioSource.volume = 0;
                    if (m_audioSource.isPlaying)
                        m_audioSource.Pause();
                    break;
                case eState.STOP:
                    // Ramps from full to 0 over m_fadeOutTime seconds, e.g. 1 s takes 1 per
                    // second.
                    m_volume -= (1 / m_fadeOutTime) * Time.deltaTime;
                    m_volume = Mathf.Clamp01(m_volume);
                    m_audioSource.volume = m_volume * m_maxVolume;
                    // Clamp01 gives exactly 0 once the ramp passes zero, so this equality test is
                    // reached. The state then becomes INACTIVE without calling the AudioSource's
                    // Stop.
                    if (m_volume == 0)
                        state = eState.INACTIVE;
                    break;
                case eState.INACTIVE:
                default:
                    break;
            }



        }

        //------------------------------------
        public void Play()
        {
            state = eState.PLAY;

        }

        //-----------------------------------
        public void Pause()
        {
            state = eState.PAUSE;
        }

        //---------------------------------
        public void Stop()
        {
            state = eState.STOP;
        }
    }

}
