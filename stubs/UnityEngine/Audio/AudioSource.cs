// Stand-in for UnityEngine.AudioSource / AudioSettings (Unity's sound player): Play/PlayDelayed/PlayScheduled/
// PlayOneShot/Stop/Pause/UnPause keep a playback position that advances in real (unscaled) time times the pitch;
// isPlaying lasts the clip's length unless it loops. Each started sound is printed ("sound: <clip>").
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static class AudioSettings
    {
        /// <summary>The audio clock in seconds: real time since start-up.</summary>
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        /// <summary>
        /// Any value is kept here, whereas Unity clamps AudioSource.volume to the range 0 to 1.
        /// </summary>
        public float volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;
        public float maxDistance = 500f;
        public float spread;
        public bool ignoreListenerPause;

        class OneShot { public AudioClip clip; public float left; }

        [NonSerialized] bool m_Playing, m_Scheduled, m_Paused;
        [NonSerialized] float m_Time, m_Delay;
        [NonSerialized] List<OneShot> m_OneShots;
        /// <summary>Set by sound managers that print their own line (MasterAudio): no "sound:" line for this source.</summary>
        [NonSerialized] internal bool m_Quiet;
        /// <summary>Raised when the clip stops: its length elapsed, or Stop/disable.</summary>
        [field: NonSerialized] internal event Action PlaybackEnded;
        /// <summary>Raised when the clip actually starts (at once, or when a delay runs out).</summary>
        [field: NonSerialized] internal event Action PlaybackStarted;

        static readonly List<AudioSource> s_Live = new List<AudioSource>();

        public AudioClip clip { get { return m_Clip; } set { if (m_Clip != value) { if (m_Playing || m_Scheduled) StopMain(); m_Time = 0f; } m_Clip = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }

        public bool isPlaying { get { return !m_Paused && (m_Playing || m_Scheduled || (m_OneShots != null && m_OneShots.Count > 0)); } }

        /// <summary>Playback position in seconds within the clip (seek by setting it).</summary>
        public float time
        {
            get { return m_Time; }
            set { float len = m_Clip != null ? m_Clip.length : 0f; m_Time = Mathf.Clamp(value, 0f, len); }
        }
        public int timeSamples
        {
            get { return m_Clip != null ? (int)(m_Time * m_Clip.frequency) : 0; }
            set { if (m_Clip != null) time = (float)value / m_Clip.frequency; }
        }

        void OnEnable()
        {
            Hook();
            if (playOnAwake && m_Clip != null) Play();
        }

        void OnDisable()
        {
            if (m_OneShots != null) m_OneShots.Clear();
            m_Paused = false;
            if (m_Playing || m_Scheduled) StopMain();
        }

        void OnDestroy() { s_Live.Remove(this); }

        static void Hook()
        {
            EngineLoop.OnUpdate -= Tick; EngineLoop.OnUpdate += Tick;
        }

        static void Tick()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (var s in s_Live.ToArray())
            {
                if (s == null) { s_Live.Remove(s); continue; }
                try { s.Advance(dt); } catch (Exception ex) { Debug.LogException(ex, s); }
                if (!s.m_Playing && !s.m_Scheduled && (s.m_OneShots == null || s.m_OneShots.Count == 0)) s_Live.Remove(s);
            }
        }

        void Track()
        {
            Hook();
            if (!s_Live.Contains(this)) s_Live.Add(this);
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source (" + (gameObject != null ? gameObject.name : "?") + ")");
            return false;
        }

        void Announce(AudioClip c)
        {
            if (m_Quiet || c == null) return;
            EngineLoop.Print("sound: " + c.name + (mute ? " (muted)" : ""));
        }

        public void Play()
        {
            if (!CanPlay() || m_Clip == null) return;
            if (m_Playing || m_Scheduled) { StopMain(); m_Time = 0f; }
            m_Paused = false;
            m_Playing = true;
            Track();
            Announce(m_Clip);
            PlaybackStarted?.Invoke();
        }

        [Obsolete("Use PlayDelayed(seconds) instead; the delay is in samples at 44.1 kHz.")]
        public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

        public void PlayDelayed(float delay)
        {
            if (delay <= 0f) { Play(); return; }
            if (!CanPlay() || m_Clip == null) return;
            if (m_Playing || m_Scheduled) { StopMain(); m_Time = 0f; }
            m_Paused = false;
            m_Scheduled = true;
            m_Delay = delay;
            Track();
        }

        public void PlayScheduled(double time) { PlayDelayed((float)(time - AudioSettings.dspTime)); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored here, and each one-shot only counts down its clip's length,
        /// whereas Unity scales that sound's loudness by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            if (m_OneShots == null) m_OneShots = new List<OneShot>();
            m_OneShots.Add(new OneShot { clip = clip, left = clip.length });
            Track();
            Announce(clip);
        }

        public void Stop()
        {
            if (m_OneShots != null) m_OneShots.Clear();
            m_Paused = false;
            if (m_Playing || m_Scheduled) StopMain();
            m_Time = 0f;
        }
        public void Stop(bool stopOneShots) { if (stopOneShots) Stop(); else { m_Paused = false; if (m_Playing || m_Scheduled) StopMain(); m_Time = 0f; } }

        public void Pause() { if (m_Playing || m_Scheduled || (m_OneShots != null && m_OneShots.Count > 0)) m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        void StopMain()
        {
            m_Playing = false;
            m_Scheduled = false;
            m_Time = 0f;
            PlaybackEnded?.Invoke();
        }

        void Advance(float dt)
        {
            if (m_Paused || (AudioListener.pause && !ignoreListenerPause)) return;
            float rate = m_Pitch;
            if (m_Scheduled)
            {
                m_Delay -= dt;
                if (m_Delay > 0f) return;
                m_Scheduled = false;
                m_Playing = true;
                Announce(m_Clip);
                PlaybackStarted?.Invoke();
                dt = -m_Delay;
            }
            if (m_OneShots != null)
                for (int i = m_OneShots.Count - 1; i >= 0; i--)
                {
                    m_OneShots[i].left -= dt * Mathf.Abs(rate);
                    if (m_OneShots[i].left <= 0f) m_OneShots.RemoveAt(i);
                }
            if (!m_Playing) return;
            float len = m_Clip != null ? m_Clip.length : 0f;
            m_Time += dt * rate;
            if (loop && len > 0f)
            {
                m_Time %= len;
                if (m_Time < 0f) m_Time += len;
            }
            else if (m_Time >= len || m_Time < 0f || len <= 0f)
            {
                StopMain();
            }
        }

        /// <summary>Plays a clip at a point from a temporary object ("One shot audio") removed after the clip's length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var src = go.AddComponent<AudioSource>();
            src.clip = clip;
            src.spatialBlend = 1f;
            src.volume = volume;
            src.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
