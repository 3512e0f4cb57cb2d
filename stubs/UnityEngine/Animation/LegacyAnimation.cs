// Stand-in for UnityEngine.Animation / AnimationState (Unity's legacy clip player): holds named clips as states;
// Play/CrossFade/Blend/Stop/Rewind start and stop them, time advances after the scripts' Update, a Once/Clamp
// clip stops (and rewinds) when its length is reached, looping ones go on, clip events reach the object's
// MonoBehaviours like SendMessage. Nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationState
    {
        internal Animation m_Owner;
        internal bool m_Enabled;
        internal float m_FadeSpeed;     // weight change per second while fading (negative: fading out)
        internal float m_FadeTarget = 1f;
        internal bool m_Fresh;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (value && !m_Enabled) m_Fresh = true; m_Enabled = value; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
                if (clip != null && clip.loop) return WrapMode.Loop;
                return m_Owner != null && m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : WrapMode.Once;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] List<string> m_ClipNames = new List<string>();
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        public bool animatePhysics;

        [NonSerialized] List<AnimationState> m_States;
        static readonly List<Animation> s_All = new List<Animation>();

        /// <summary>The default clip (played by Play() and playAutomatically).</summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; if (value != null && GetState(value.name) == null) AddClip(value, value.name); }
        }

        List<AnimationState> States
        {
            get
            {
                if (m_States != null) return m_States;
                m_States = new List<AnimationState>();
                for (int i = 0; i < m_Clips.Count; i++)
                {
                    var c = m_Clips[i];
                    if (c == null) continue;
                    string n = i < m_ClipNames.Count && !string.IsNullOrEmpty(m_ClipNames[i]) ? m_ClipNames[i] : c.name;
                    if (m_States.Any(s => s.name == n)) continue;
                    m_States.Add(new AnimationState { m_Owner = this, name = n, clip = c });
                }
                if (m_Clip != null && !m_States.Any(s => s.clip == m_Clip))
                    m_States.Add(new AnimationState { m_Owner = this, name = m_Clip.name, clip = m_Clip });
                return m_States;
            }
        }

        AnimationState GetState(string name) { return States.FirstOrDefault(s => s.name == name); }

        public AnimationState this[string name] { get { return GetState(name); } }

        public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }

        public bool isPlaying { get { return States.Any(s => s.m_Enabled); } }
        public bool IsPlaying(string name) { var s = GetState(name); return s != null && s.m_Enabled; }

        void OnEnable()
        {
            Hook();
            if (!s_All.Contains(this)) s_All.Add(this);
            if (playAutomatically && m_Clip != null) { Stop(); Play(); }
        }

        void OnDestroy() { s_All.Remove(this); }

        static void Hook()
        {
            EngineLoop.OnUpdate -= TickUpdate; EngineLoop.OnUpdate += TickUpdate;
            EngineLoop.OnFixedUpdate -= TickFixed; EngineLoop.OnFixedUpdate += TickFixed;
        }

        static void TickUpdate() { Tick(false); }
        static void TickFixed() { Tick(true); }

        static void Tick(bool fixedStep)
        {
            foreach (var a in s_All.ToArray())
            {
                if (a == null) { s_All.Remove(a); continue; }
                if (!a.isActiveAndEnabled || a.animatePhysics != fixedStep) continue;
                try { a.Advance(fixedStep ? Time.fixedDeltaTime : Time.deltaTime); } catch (Exception ex) { Debug.LogException(ex, a); }
            }
        }

        void Advance(float dt)
        {
            if (m_States == null) return;
            foreach (var s in m_States.ToArray())
            {
                if (!s.m_Enabled || this == null) continue;
                float from = s.time;
                s.time += dt * s.speed;
                if (s.m_FadeSpeed != 0f)
                {
                    s.weight += s.m_FadeSpeed * dt;
                    if (s.m_FadeSpeed < 0f && s.weight <= s.m_FadeTarget) { s.weight = s.m_FadeTarget; s.m_FadeSpeed = 0f; if (s.weight <= 0f) { StopState(s); continue; } }
                    else if (s.m_FadeSpeed > 0f && s.weight >= s.m_FadeTarget) { s.weight = s.m_FadeTarget; s.m_FadeSpeed = 0f; }
                }
                var wrap = s.EffectiveWrap;
                bool loops = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
                float to = s.time;
                if (!loops && wrap != WrapMode.ClampForever && s.length >= 0f && to > s.length) to = s.length;
                if (s.m_Fresh) from -= 1e-5f;
                s.m_Fresh = false;
                if (s.clip != null)
                    AnimationEventDispatcher.FireBetween(gameObject, s.clip, from, to, loops, e => { e.isFiredByLegacy = true; e.animationState = s; }, () => this != null && s.m_Enabled);
                if (this == null) return;
                if (!loops && wrap != WrapMode.ClampForever && s.m_Enabled && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) StopState(s);
            }
        }

        static void StopState(AnimationState s) { s.m_Enabled = false; s.time = 0f; s.weight = 1f; s.m_FadeSpeed = 0f; }

        public bool Play() { return m_Clip != null ? Play(m_Clip.name, PlayMode.StopSameLayer) : Fail("(default clip)"); }
        public bool Play(PlayMode mode) { return m_Clip != null ? Play(m_Clip.name, mode) : Fail("(default clip)"); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        /// <summary>Plays the named state and stops the others (same layer, or all); an already playing state keeps its time.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            var s = GetState(animation);
            if (s == null) return Fail(animation);
            Hook();
            if (!s_All.Contains(this)) s_All.Add(this);
            foreach (var o in States) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
            if (!s.m_Enabled) { s.enabled = true; }
            s.weight = 1f; s.m_FadeSpeed = 0f;
            return true;
        }

        bool Fail(string animation)
        {
            Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found! (" + gameObject.name + ")");
            return false;
        }

        /// <summary>Fades the named state in and the others (same layer, or all) out over fadeLength seconds.</summary>
        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            var s = GetState(animation);
            if (s == null) { Fail(animation); return; }
            Hook();
            if (!s_All.Contains(this)) s_All.Add(this);
            foreach (var o in States)
            {
                if (o == s || !(mode == PlayMode.StopAll || o.layer == s.layer) || !o.m_Enabled) continue;
                if (fadeLength <= 0f) StopState(o);
                else { o.m_FadeTarget = 0f; o.m_FadeSpeed = -Mathf.Max(o.weight, 0.0001f) / fadeLength; }
            }
            if (!s.m_Enabled) { s.enabled = true; s.weight = fadeLength > 0f ? 0f : 1f; }
            if (fadeLength > 0f && s.weight < 1f) { s.m_FadeTarget = 1f; s.m_FadeSpeed = (1f - s.weight) / fadeLength; }
            else { s.weight = 1f; s.m_FadeSpeed = 0f; }
        }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            var s = GetState(animation);
            if (s == null) { Fail(animation); return; }
            Hook();
            if (!s_All.Contains(this)) s_All.Add(this);
            if (!s.m_Enabled) { s.enabled = true; s.weight = 0f; }
            if (fadeLength <= 0f) { s.weight = targetWeight; s.m_FadeSpeed = 0f; }
            else { s.m_FadeTarget = targetWeight; s.m_FadeSpeed = (targetWeight - s.weight) / fadeLength; }
        }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
        /// <summary>Plays at once with PlayNow, or when nothing else is playing; otherwise it is played when the others finish.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            var s = GetState(animation);
            if (s == null) { Fail(animation); return null; }
            if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation, mode); return s; }
            StartQueue(s, mode);
            return s;
        }

        void StartQueue(AnimationState s, PlayMode mode)
        {
            Action wait = null;
            wait = () =>
            {
                if (this == null) { EngineLoop.OnLateUpdate -= wait; return; }
                if (States.Any(o => o.m_Enabled && o != s)) return;
                EngineLoop.OnLateUpdate -= wait;
                Play(s.name, mode);
            };
            EngineLoop.OnLateUpdate += wait;
        }

        public void Stop() { foreach (var s in States) StopState(s); }
        public void Stop(string name) { var s = GetState(name); if (s != null) StopState(s); }
        public void Rewind() { foreach (var s in States) { s.time = 0f; s.m_Fresh = s.m_Enabled; } }
        public void Rewind(string name) { var s = GetState(name); if (s != null) { s.time = 0f; s.m_Fresh = s.m_Enabled; } }
        /// <summary>
        /// Sample does nothing here, whereas Unity's Animation.Sample evaluates the enabled states
        /// at their current time and poses the object.
        /// </summary>
        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("AddClip: the clip is null"); return; }
            m_Clips.Add(clip); m_ClipNames.Add(newName);
            var existing = GetState(newName);
            if (existing != null) existing.clip = clip;
            else States.Add(new AnimationState { m_Owner = this, name = newName, clip = clip });
        }
        /// <summary>
        /// The frame range is ignored and the new state uses the whole clip, whereas Unity builds a
        /// clip holding only the frames from firstFrame to lastFrame.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        /// <summary>
        /// The frame range and addLoopFrame are ignored here; Unity cuts the clip to those frames
        /// and, with addLoopFrame, adds a closing key that matches the first one.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }

        public AnimationClip GetClip(string name) { var s = GetState(name); return s != null ? s.clip : null; }
    }
}
