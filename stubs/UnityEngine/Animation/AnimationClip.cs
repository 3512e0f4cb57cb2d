// Stand-in for UnityEngine.AnimationClip / AnimationEvent (Unity animation data): a clip is a named length
// (seconds) with a loop flag and a list of timed events; no curves are sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
        public virtual float averageDuration { get { return 0f; } }
        public virtual bool isLooping { get { return false; } }
    }

    public class AnimationClip : Motion
    {
        [SerializeField] float m_Length;
        [SerializeField] bool m_Loop;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        /// <summary>Host helper: a clip of the given length in seconds, looping or not, with optional events.</summary>
        public AnimationClip(string name, float length, bool loop = false, params AnimationEvent[] events)
        {
            this.name = name;
            m_Length = Mathf.Max(0f, length);
            m_Loop = loop;
            if (events != null) foreach (var e in events) AddEvent(e);
        }

        public float length { get { return m_Length; } set { m_Length = Mathf.Max(0f, value); } }
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public override bool isLooping { get { return m_Loop || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
        public override float averageDuration { get { return m_Length; } }
        public bool empty { get { return m_Length <= 0f; } }

        /// <summary>A copy of the events, sorted by time (as Unity returns them).</summary>
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(); if (value != null) foreach (var e in value) AddEvent(e); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new System.ArgumentNullException(nameof(evt));
            int i = m_Events.Count;
            while (i > 0 && m_Events[i - 1].time > evt.time) i--;
            m_Events.Insert(i, evt);
        }

        internal List<AnimationEvent> EventList { get { return m_Events; } }
    }

    public sealed class AnimationEvent
    {
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }

        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        public string data { get { return stringParameter; } set { stringParameter = value; } }
        /// <summary>Set while the event is being delivered: whether an Animator (rather than a legacy Animation) fired it.</summary>
        public bool isFiredByAnimator { get; internal set; }
        public bool isFiredByLegacy { get; internal set; }
        public AnimatorStateInfo animatorStateInfo { get; internal set; }
        public AnimationState animationState { get; internal set; }

        internal AnimationEvent CloneForDelivery()
        {
            return new AnimationEvent
            {
                time = time, functionName = functionName, stringParameter = stringParameter, floatParameter = floatParameter,
                intParameter = intParameter, objectReferenceParameter = objectReferenceParameter, messageOptions = messageOptions
            };
        }
    }
}
