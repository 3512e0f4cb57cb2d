// Stand-in for WellFired.USEventBase and the uSequencer event attributes (uSequencer, a cutscene sequencer): an event is
// a component under its sequence with a fire time, an optional duration and the object it affects; the sequence
// fires it at its time and calls the other messages (see USSequencer).
using System;
using UnityEngine;

namespace WellFired
{
    public abstract class USEventBase : MonoBehaviour
    {
        [SerializeField] private float fireTime;
        [SerializeField] private float duration = -1f;
        [SerializeField] private GameObject affectedObject;
        [SerializeField] private USSequencer sequence;

        /// <summary>Seconds into the sequence at which FireEvent is called.</summary>
        public float FireTime { get { return fireTime; } set { fireTime = value; } }
        /// <summary>Seconds after FireTime during which ProcessEvent is called each frame; zero or less: an instant event.</summary>
        public float Duration { get { return duration; } set { duration = value; } }
        public float EndTime { get { return fireTime + Math.Max(0f, duration); } }
        /// <summary>The object the event acts on (uSequencer takes it from the event's timeline; here the host sets it).</summary>
        public GameObject AffectedObject { get { return affectedObject; } set { affectedObject = value; } }
        /// <summary>The sequence the event belongs to (set when the sequence plays, else the USSequencer above it).</summary>
        public USSequencer Sequence
        {
            get { if (sequence == null) sequence = GetComponentInParent<USSequencer>(); return sequence; }
            set { sequence = value; }
        }

        public abstract void FireEvent();
        /// <summary>Called each frame while the sequence is inside the event's duration, with the seconds since FireTime.</summary>
        public abstract void ProcessEvent(float runningTime);
        public virtual void StopEvent() { }
        public virtual void PauseEvent() { }
        public virtual void ResumeEvent() { }
        public virtual void EndEvent() { }
        public virtual void UndoEvent() { }
        public virtual void ManuallySetTime(float deltaTime) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerEventAttribute : Attribute
    {
        public string EventPath { get; private set; }
        public USequencerEventAttribute(string eventPath) { EventPath = eventPath; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerFriendlyNameAttribute : Attribute
    {
        public string FriendlyName { get; private set; }
        public USequencerFriendlyNameAttribute(string friendlyName) { FriendlyName = friendlyName; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerEventHideDurationAttribute : Attribute { }
}
