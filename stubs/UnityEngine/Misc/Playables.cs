// Stand-in for UnityEngine.Playables (Unity engine): PlayableDirector plays its PlayableAsset's timeline clock
// (time advances each frame while playing; at the end it holds, loops or stops per extrapolationMode, firing
// played/paused/stopped). There are no timeline tracks here, so only the clock and its events run.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public interface IPlayableAsset
    {
        double duration { get; }
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        /// <summary>
        /// Returns 0 here, where Unity's default is positive infinity. With 0, the first Update
        /// after Play reaches the end and then holds, loops to 0 or stops.
        /// </summary>
        public virtual double duration { get { return 0; } }
    }

    public class PlayableDirector : Behaviour
    {
        [NonSerialized] PlayState m_State = PlayState.Paused;
        [NonSerialized] bool m_Started;

        public PlayableAsset playableAsset { get; set; }
        public bool playOnAwake { get; set; } = true;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration { get { return playableAsset != null ? playableAsset.duration : 0; } }
        public PlayState state { get { return m_State; } }

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        void OnEnable()
        {
            if (playOnAwake && !m_Started && playableAsset != null) Play();
        }

        void OnDisable()
        {
            if (m_Started) Stop();
        }

        public void Play()
        {
            if (m_State == PlayState.Playing) return;
            if (!m_Started) time = initialTime;
            m_Started = true;
            m_State = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play(PlayableAsset asset, DirectorWrapMode mode) { extrapolationMode = mode; Play(asset); }

        public void Pause()
        {
            if (m_State != PlayState.Playing) return;
            m_State = PlayState.Paused;
            paused?.Invoke(this);
        }

        public void Resume() { if (m_Started && m_State == PlayState.Paused) { m_State = PlayState.Playing; played?.Invoke(this); } }

        public void Stop()
        {
            bool was = m_Started;
            m_Started = false;
            m_State = PlayState.Paused;
            time = initialTime;
            if (was) stopped?.Invoke(this);
        }

        /// <summary>
        /// Empty in this stub, while Unity's Evaluate applies the timeline at the current time.
        /// Here, under Manual update mode, only setting time moves the clock.
        /// </summary>
        public void Evaluate() { }

        void Update()
        {
            if (m_State != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            double d = duration;
            if (time < d) return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Loop: time = d > 0 ? time % d : 0; break;
                case DirectorWrapMode.Hold: time = d; break;
                default: Stop(); break;
            }
        }
    }
}
