// Stand-in for WellFired.USSequencer (uSequencer, a cutscene sequencer): the sequence's timelines live in assets that do
// not exist, so its events are the USEventBase components the host puts on the sequencer's object and its children.
// Play runs the clock in Update (scaled time x PlaybackRate): each event gets FireEvent when the clock reaches its
// FireTime and, for events with a Duration, ProcessEvent every frame until FireTime + Duration. Pause/Play send
// PauseEvent/ResumeEvent to fired events, Stop sends StopEvent and rewinds, and reaching Duration sends EndEvent to
// fired events, stops, and raises PlaybackFinished (or starts over when IsLooping).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WellFired
{
    public class USSequencer : MonoBehaviour
    {
        public delegate void PlaybackDelegate(USSequencer sequencer);

        [SerializeField] private float duration = 10f;
        [SerializeField] private float playbackRate = 1f;
        [SerializeField] private bool isLooping;

        [NonSerialized] private float runningTime;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private List<USEventBase> events;
        [NonSerialized] private HashSet<USEventBase> fired = new HashSet<USEventBase>();

        [field: NonSerialized] public event PlaybackDelegate PlaybackStarted;
        [field: NonSerialized] public event PlaybackDelegate PlaybackPaused;
        [field: NonSerialized] public event PlaybackDelegate PlaybackStopped;
        [field: NonSerialized] public event PlaybackDelegate PlaybackFinished;

        public float Duration { get { return duration; } set { duration = value; } }
        public float PlaybackRate { get { return playbackRate; } set { playbackRate = value; } }
        public bool IsLooping { get { return isLooping; } set { isLooping = value; } }
        public bool IsPlaying { get { return playing; } }
        public bool IsPaused { get { return paused; } }
        public float RunningTime { get { return runningTime; } }
        public bool HasSequenceBeenStarted { get { return playing || paused; } }

        /// <summary>Starts from the beginning, or resumes when paused.</summary>
        public void Play()
        {
            if (playing) return;
            if (paused)
            {
                paused = false;
                playing = true;
                foreach (var e in FiredEvents()) e.ResumeEvent();
                return;
            }
            CollectEvents();
            runningTime = 0f;
            fired.Clear();
            playing = true;
            if (PlaybackStarted != null) PlaybackStarted(this);
            Advance(0f);
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            paused = true;
            foreach (var e in FiredEvents()) e.PauseEvent();
            if (PlaybackPaused != null) PlaybackPaused(this);
        }

        public void Stop()
        {
            if (!playing && !paused) return;
            playing = false;
            paused = false;
            foreach (var e in FiredEvents()) e.StopEvent();
            fired.Clear();
            runningTime = 0f;
            if (PlaybackStopped != null) PlaybackStopped(this);
        }

        private void CollectEvents()
        {
            events = GetComponentsInChildren<USEventBase>(true).OrderBy(e => e.FireTime).ToList();
            foreach (var e in events) e.Sequence = this;
        }

        private List<USEventBase> FiredEvents()
        {
            var list = new List<USEventBase>();
            if (events != null) foreach (var e in events) if (e != null && fired.Contains(e)) list.Add(e);
            return list;
        }

        private void Update()
        {
            if (!playing) return;
            Advance(Time.deltaTime * playbackRate);
        }

        private void Advance(float delta)
        {
            runningTime = Math.Min(runningTime + delta, Math.Max(duration, 0f));
            foreach (var e in events.ToArray())
            {
                if (!playing) return;
                if (e == null || !e.isActiveAndEnabled && !fired.Contains(e)) continue;
                if (!fired.Contains(e) && runningTime >= e.FireTime)
                {
                    fired.Add(e);
                    e.FireEvent();
                }
                if (playing && fired.Contains(e) && e.Duration > 0f && runningTime <= e.FireTime + e.Duration)
                    e.ProcessEvent(runningTime - e.FireTime);
            }
            if (playing && runningTime >= duration) Finish();
        }

        private void Finish()
        {
            foreach (var e in FiredEvents()) e.EndEvent();
            playing = false;
            paused = false;
            fired.Clear();
            if (PlaybackFinished != null) PlaybackFinished(this);
            if (isLooping)
            {
                playing = false;
                Play();
            }
        }
    }
}
