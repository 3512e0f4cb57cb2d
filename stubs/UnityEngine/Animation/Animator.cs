// Stand-in for UnityEngine.Animator (Unity's state-machine animation component): keeps its parameters and, given an
// AnimatorControllerAsset by the scene, runs its layers' states each frame after the scripts' Update (scaled or
// unscaled time, or the fixed step): Play/CrossFade and triggered transitions change state, normalizedTime
// advances, clip events reach the object's MonoBehaviours like SendMessage, and StateMachineBehaviours get
// OnStateEnter/Update/Exit. Nothing is posed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_Short, m_Full, m_Tag;
        internal float m_Normalized, m_Length, m_Speed, m_SpeedMultiplier;
        internal bool m_Loop;

        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Full || h == m_Short; }
        public int fullPathHash { get { return m_Full; } }
        public int shortNameHash { get { return m_Short; } }
        public int tagHash { get { return m_Tag; } }
        public float normalizedTime { get { return m_Normalized; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }
    }

    public partial class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public Avatar avatar;
        public bool fireEvents = true;
        public bool logWarnings = true;
        public bool keepAnimatorStateOnDisable;

        // ---------------- runtime state (never copied by Instantiate) ----------------
        class Param
        {
            public string name;
            public AnimatorControllerParameterType type;
            public float f; public int i; public bool b;
            public bool loose;
        }

        class StateRt
        {
            public AnimatorControllerAsset.State def;
            public AnimationClip clip;
            public float time;            // clip seconds since the state started, unwrapped
            public bool entered, fresh;   // OnStateEnter done; events at the start time still due
            public int shortHash, fullHash, tagHash;
        }

        class Pending
        {
            public AnimatorControllerAsset.State target;
            public float normalizedTime;   // NegativeInfinity: keep playing if already there, else from the start
            public float duration;         // seconds (fixed) or fraction of the source length
            public bool durationFixed, crossFade;
        }

        class LayerRt
        {
            public AnimatorControllerAsset.Layer def;
            public float weight;
            public StateRt current, next;
            public float transElapsed, transDuration;
            public Pending pending;
        }

        [NonSerialized] Dictionary<int, Param> m_Params;
        [NonSerialized] LayerRt[] m_Layers;
        [NonSerialized] bool m_Initialized, m_NeedsRebind;
        [NonSerialized] int m_Generation;
        [NonSerialized] Dictionary<StateMachineBehaviour, StateMachineBehaviour> m_Behaviours;
        [NonSerialized] HashSet<string> m_Warned;

        static readonly List<Animator> s_All = new List<Animator>();

        Dictionary<int, Param> Params { get { return m_Params ?? (m_Params = new Dictionary<int, Param>()); } }

        // ---------------- hashing ----------------
        static readonly uint[] s_Crc = BuildCrc();
        static uint[] BuildCrc()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        /// <summary>The CRC-32 of the UTF-8 name, as an int; the same name always gives the same id.</summary>
        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int h;
            if (s_Hashes.TryGetValue(name, out h)) return h;
            uint c = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) c = s_Crc[(c ^ b) & 0xFF] ^ (c >> 8);
            h = unchecked((int)(c ^ 0xFFFFFFFFu));
            if (s_Hashes.Count < 100000) s_Hashes[name] = h;
            return h;
        }
        static readonly Dictionary<string, int> s_Hashes = new Dictionary<string, int>();

        // ---------------- properties ----------------
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                m_Behaviours = null;
                if (isActiveAndEnabled) Rebind(); else { m_Initialized = false; m_NeedsRebind = true; }
            }
        }

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool isInitialized { get { return m_Initialized && m_Controller != null && m_Layers != null; } }
        public bool isHuman { get { return avatar != null && avatar.isHuman; } }
        public int layerCount { get { AnimatorControllerAsset a = Asset; return a == null ? 0 : a.layers.Count; } }
        /// <summary>
        /// Both are always zero here because no root motion is computed; in Unity they report the
        /// avatar's velocity from the last evaluated frame.
        /// </summary>
        public Vector3 velocity { get { return Vector3.zero; } }
        public Vector3 angularVelocity { get { return Vector3.zero; } }

        AnimatorControllerAsset Asset { get { return m_Controller != null ? m_Controller.Asset : null; } }

        // ---------------- lifecycle ----------------
        void OnEnable()
        {
            Hook();
            if (!s_All.Contains(this)) s_All.Add(this);
            if (!m_Initialized || m_NeedsRebind || m_Layers == null) Rebind();
        }

        void OnDisable()
        {
            if (!keepAnimatorStateOnDisable) m_NeedsRebind = true;
        }

        void OnDestroy() { s_All.Remove(this); }

        static void Hook()
        {
            // Remove-then-add keeps exactly one subscription, even after the loop was reset.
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
                if (!a.isActiveAndEnabled) continue;
                if ((a.updateMode == AnimatorUpdateMode.AnimatePhysics) != fixedStep) continue;
                float dt = fixedStep ? Time.fixedDeltaTime : a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                try { a.Evaluate(dt); } catch (Exception ex) { Debug.LogException(ex, a); }
            }
        }

        /// <summary>Resets the state machine: parameters to their defaults, every layer to its default state.</summary>
        public void Rebind()
        {
            m_Generation++;
            m_NeedsRebind = false;
            var asset = Asset;
            if (m_Controller != null) Params.Clear();
            if (m_Controller == null || asset == null)
            {
                m_Layers = null;
                m_Initialized = m_Controller != null;
                return;
            }
            foreach (var p in asset.AllParameters())
                Params[StringToHash(p.name)] = new Param { name = p.name, type = p.type, f = p.defaultFloat, i = p.defaultInt, b = p.type == AnimatorControllerParameterType.Bool && p.defaultBool, loose = p.inferred };
            ResetLayers(asset);
            m_Initialized = true;
        }

        void ResetLayers(AnimatorControllerAsset asset)
        {
            m_Layers = new LayerRt[asset.layers.Count];
            for (int i = 0; i < m_Layers.Length; i++)
            {
                var def = asset.layers[i];
                var l = new LayerRt { def = def, weight = i == 0 ? 1f : def.defaultWeight };
                var s = def.FindState(def.defaultState) ?? (def.states.Count > 0 ? def.states[0] : null);
                if (s != null) l.current = MakeState(l, s, 0f);
                m_Layers[i] = l;
            }
        }

        /// <summary>An AnimatorOverrideController changed: animators using it restart their layers, keeping parameters.</summary>
        internal static void NotifyControllerChanged(RuntimeAnimatorController changed)
        {
            foreach (var a in s_All.ToArray())
            {
                if (a == null || a.m_Controller == null || !a.m_Initialized) continue;
                bool uses = false;
                for (var c = a.m_Controller; c != null; c = (c as AnimatorOverrideController)?.runtimeAnimatorController)
                    if (ReferenceEquals(c, changed)) { uses = true; break; }
                if (!uses) continue;
                var asset = a.Asset;
                a.m_Generation++;
                if (asset == null) { a.m_Layers = null; continue; }
                foreach (var p in asset.AllParameters())
                {
                    int h = StringToHash(p.name);
                    if (!a.Params.ContainsKey(h)) a.Params[h] = new Param { name = p.name, type = p.type, f = p.defaultFloat, i = p.defaultInt, b = p.defaultBool, loose = p.inferred };
                }
                a.ResetLayers(asset);
            }
        }

        // ---------------- parameters ----------------
        void Warn(string msg)
        {
            if (!logWarnings) return;
            if (m_Warned == null) m_Warned = new HashSet<string>();
            // Each distinct message is logged once per animator here, while Unity logs such
            // warnings on every offending call; turning logWarnings off silences them in both.
            if (m_Warned.Add(msg)) Debug.LogWarning(msg, this);
        }

        Param Find(int hash, string name, AnimatorControllerParameterType type, bool forWrite)
        {
            Param p;
            if (Params.TryGetValue(hash, out p))
            {
                if (p.type != type)
                {
                    bool numeric = (p.type == AnimatorControllerParameterType.Float || p.type == AnimatorControllerParameterType.Int)
                                   && (type == AnimatorControllerParameterType.Float || type == AnimatorControllerParameterType.Int);
                    bool flag = (p.type == AnimatorControllerParameterType.Bool || p.type == AnimatorControllerParameterType.Trigger)
                                && (type == AnimatorControllerParameterType.Bool || type == AnimatorControllerParameterType.Trigger);
                    if (flag && !p.loose) return p; // triggers are bools underneath: Get/SetBool work on them and back
                    if (p.loose && forWrite && (numeric || flag || m_Controller == null)) { p.type = type; p.loose = m_Controller == null; }
                    else
                    {
                        Warn("Parameter type mismatch: '" + (name ?? p.name) + "' is " + p.type + ", not " + type + " (" + gameObject.name + ")");
                        return null;
                    }
                }
                return p;
            }
            if (m_Controller == null || Asset == null)
            {
                // No controller: the animator just keeps what it is given.
                if (!forWrite) return null;
                // Unity instead warns that the Animator is not playing an AnimatorController and
                // stores nothing; here the value is kept under its hash and marked loose, so a
                // later Get with the same name or id reads it back, and a later Set of another
                // type retypes it.
                p = new Param { name = name ?? ("#" + hash), type = type, loose = true };
                Params[hash] = p;
                return p;
            }
            Warn("Parameter '" + (name ?? hash.ToString()) + "' does not exist. (" + gameObject.name + ")");
            return null;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name), name); }
        public void SetTrigger(int id) { SetTrigger(id, null); }
        void SetTrigger(int id, string name) { var p = Find(id, name, AnimatorControllerParameterType.Trigger, true); if (p != null) p.b = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name), name); }
        public void ResetTrigger(int id) { ResetTrigger(id, null); }
        void ResetTrigger(int id, string name) { var p = Find(id, name, AnimatorControllerParameterType.Trigger, true); if (p != null) p.b = false; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), name, value); }
        public void SetBool(int id, bool value) { SetBool(id, null, value); }
        void SetBool(int id, string name, bool value) { var p = Find(id, name, AnimatorControllerParameterType.Bool, true); if (p != null) p.b = value; }
        public bool GetBool(string name) { var p = Find(StringToHash(name), name, AnimatorControllerParameterType.Bool, false); return p != null && p.b; }
        public bool GetBool(int id) { var p = Find(id, null, AnimatorControllerParameterType.Bool, false); return p != null && p.b; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), name, value); }
        public void SetFloat(int id, float value) { SetFloat(id, null, value); }
        void SetFloat(int id, string name, float value) { var p = Find(id, name, AnimatorControllerParameterType.Float, true); if (p != null) { p.f = value; p.i = (int)value; } }
        /// <summary>Damped set: moves the value toward the target with a critically damped spring over dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloatDamped(StringToHash(name), name, value, dampTime, deltaTime); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloatDamped(id, null, value, dampTime, deltaTime); }
        void SetFloatDamped(int id, string name, float target, float dampTime, float deltaTime)
        {
            var p = Find(id, name, AnimatorControllerParameterType.Float, true);
            if (p == null) return;
            if (dampTime <= 0f || deltaTime <= 0f) { p.f = deltaTime > 0f || dampTime <= 0f ? target : p.f; return; }
            float omega = 2f / dampTime, x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            p.f = target + (p.f - target) * exp;
        }
        public float GetFloat(string name) { var p = Find(StringToHash(name), name, AnimatorControllerParameterType.Float, false); return p == null ? 0f : (p.type == AnimatorControllerParameterType.Int ? p.i : p.f); }
        public float GetFloat(int id) { var p = Find(id, null, AnimatorControllerParameterType.Float, false); return p == null ? 0f : (p.type == AnimatorControllerParameterType.Int ? p.i : p.f); }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), name, value); }
        public void SetInteger(int id, int value) { SetInteger(id, null, value); }
        void SetInteger(int id, string name, int value) { var p = Find(id, name, AnimatorControllerParameterType.Int, true); if (p != null) { p.i = value; p.f = value; } }
        public int GetInteger(string name) { var p = Find(StringToHash(name), name, AnimatorControllerParameterType.Int, false); return p == null ? 0 : (p.type == AnimatorControllerParameterType.Float ? (int)p.f : p.i); }
        public int GetInteger(int id) { var p = Find(id, null, AnimatorControllerParameterType.Int, false); return p == null ? 0 : (p.type == AnimatorControllerParameterType.Float ? (int)p.f : p.i); }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var asset = Asset;
                if (asset != null) return asset.AllParameters().ToArray();
                // Without a controller asset, this lists the values kept by the Set calls; Unity
                // reports no parameters in that case.
                return Params.Values.Select(p => new AnimatorControllerParameter { name = p.name, type = p.type }).ToArray();
            }
        }

        // ---------------- layers ----------------
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (m_Layers != null && layerIndex >= 0 && layerIndex < m_Layers.Length) m_Layers[layerIndex].weight = weight;
            else Warn("SetLayerWeight: layer index " + layerIndex + " is out of range (" + gameObject.name + ")");
        }

        // ---------------- state queries ----------------
        AnimatorStateInfo Info(LayerRt l, StateRt s)
        {
            if (s == null) return default(AnimatorStateInfo);
            float mult = Multiplier(s);
            float len = Len(s);
            float spd = s.def.speed * mult;
            return new AnimatorStateInfo
            {
                m_Short = s.shortHash, m_Full = s.fullHash, m_Tag = s.tagHash,
                m_Normalized = s.time / len,
                m_Length = spd != 0f ? len / Mathf.Abs(spd) : len,
                m_Speed = s.def.speed, m_SpeedMultiplier = mult,
                m_Loop = s.clip != null && s.clip.isLooping
            };
        }

        LayerRt LayerAt(int layerIndex)
        {
            return m_Layers != null && layerIndex >= 0 && layerIndex < m_Layers.Length ? m_Layers[layerIndex] : null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { var l = LayerAt(layerIndex); return l == null ? default(AnimatorStateInfo) : Info(l, l.current); }

        static AnimatorControllerAsset.State FindState(AnimatorControllerAsset.Layer layer, int hash)
        {
            foreach (var s in layer.states)
                if (StringToHash(s.name) == hash || StringToHash(layer.name + "." + s.name) == hash) return s;
            return null;
        }

        // ---------------- behaviours ----------------
        List<StateMachineBehaviour> BehavioursOf(AnimatorControllerAsset.State s)
        {
            var list = new List<StateMachineBehaviour>();
            if (s == null || s.behaviours == null || s.behaviours.Count == 0) return list;
            if (m_Behaviours == null) m_Behaviours = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            foreach (var b in s.behaviours)
            {
                if (b == null) continue;
                StateMachineBehaviour inst;
                if (!m_Behaviours.TryGetValue(b, out inst) || inst == null) m_Behaviours[b] = inst = Instantiate(b);
                list.Add(inst);
            }
            return list;
        }

        IEnumerable<StateMachineBehaviour> AllBehaviours()
        {
            var a = Asset;
            if (a == null) return Enumerable.Empty<StateMachineBehaviour>();
            return a.layers.SelectMany(l => l.states).SelectMany(s => BehavioursOf(s)).Distinct();
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { return AllBehaviours().OfType<T>().FirstOrDefault(); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return AllBehaviours().OfType<T>().ToArray(); }

        // ---------------- Play / CrossFade ----------------
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Queue(StringToHash(stateName), stateName, layer, normalizedTime, false, 0f, false, false); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Queue(stateNameHash, null, layer, normalizedTime, false, 0f, false, false); }
        /// <summary>
        /// normalizedTransitionTime is accepted but not passed on, so a cross-fade always begins at
        /// the start of its transition; in Unity it sets how far into the transition to begin.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        { Queue(StringToHash(stateName), stateName, layer, normalizedTimeOffset, false, normalizedTransitionDuration, false, true); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        { Queue(stateHashName, null, layer, normalizedTimeOffset, false, normalizedTransitionDuration, false, true); }

        void Queue(int hash, string name, int layer, float time, bool timeIsFixed, float duration, bool durationFixed, bool crossFade)
        {
            var asset = Asset;
            if (m_Controller == null || asset == null || !isInitialized || m_Layers == null)
            {
                Warn("Animator is not playing an AnimatorController (" + gameObject.name + ")");
                return;
            }
            int li = -1;
            AnimatorControllerAsset.State target = null;
            if (layer >= 0)
            {
                if (layer < m_Layers.Length) { li = layer; target = FindState(m_Layers[layer].def, hash); }
            }
            else
                for (int i = 0; i < m_Layers.Length && target == null; i++) { target = FindState(m_Layers[i].def, hash); if (target != null) li = i; }
            if (target == null)
            {
                Warn("Animator.GotoState: State could not be found: " + (name ?? hash.ToString()) + " (" + gameObject.name + ")");
                return;
            }
            float normalized = time;
            if (timeIsFixed && !float.IsNegativeInfinity(time))
                normalized = time / Len(m_Controller.Resolve(target.clip));
            m_Layers[li].pending = new Pending { target = target, normalizedTime = normalized, duration = duration, durationFixed = durationFixed, crossFade = crossFade && duration > 0f };
        }

        // ---------------- evaluation ----------------
        static float Len(AnimationClip clip) { return clip != null && clip.length > 0f ? clip.length : 1f; }
        static float Len(StateRt s) { return Len(s.clip); }

        float Multiplier(StateRt s)
        {
            if (string.IsNullOrEmpty(s.def.speedParameter)) return 1f;
            Param p;
            return Params.TryGetValue(StringToHash(s.def.speedParameter), out p) ? (p.type == AnimatorControllerParameterType.Int ? p.i : p.f) : 1f;
        }

        float Rate(StateRt s) { return m_Speed * s.def.speed * Multiplier(s); }

        StateRt MakeState(LayerRt l, AnimatorControllerAsset.State s, float normalizedTime)
        {
            var clip = m_Controller != null ? m_Controller.Resolve(s.clip) : s.clip;
            return new StateRt
            {
                def = s, clip = clip, time = normalizedTime * Len(clip), fresh = true,
                shortHash = StringToHash(s.name), fullHash = StringToHash(l.def.name + "." + s.name), tagHash = StringToHash(s.tag ?? "")
            };
        }

        /// <summary>Runs the state machine for the given time step now (0 applies pending Play calls at once).</summary>
        public void Update(float deltaTime)
        {
            if (m_Controller != null && (!m_Initialized || m_Layers == null || m_NeedsRebind)) Rebind();
            Evaluate(deltaTime);
        }

        void Evaluate(float dt)
        {
            if (m_Layers == null || m_Controller == null) return;
            int gen = m_Generation;
            for (int i = 0; i < m_Layers.Length; i++)
            {
                if (gen != m_Generation || this == null) return;
                EvaluateLayer(i, m_Layers[i], dt, gen);
            }
        }

        bool Valid(int gen) { return gen == m_Generation && !ReferenceEquals(this, null) && this != null; }

        void Enter(int li, LayerRt l, StateRt s)
        {
            s.entered = true;
            foreach (var b in BehavioursOf(s.def)) { try { b.OnStateEnter(this, Info(l, s), li); } catch (Exception ex) { Debug.LogException(ex, b); } }
        }

        void Exit(int li, LayerRt l, StateRt s)
        {
            if (s == null || !s.entered) return;
            foreach (var b in BehavioursOf(s.def)) { try { b.OnStateExit(this, Info(l, s), li); } catch (Exception ex) { Debug.LogException(ex, b); } }
        }

        void EvaluateLayer(int li, LayerRt l, float dt, int gen)
        {
            var entered = new List<StateRt>();
            // 1. Play / CrossFade requested since the last evaluation.
            if (l.pending != null)
            {
                var p = l.pending;
                l.pending = null;
                bool same = l.next == null && l.current != null && l.current.def == p.target;
                if (!(float.IsNegativeInfinity(p.normalizedTime) && same))
                {
                    float start = float.IsNegativeInfinity(p.normalizedTime) ? 0f : p.normalizedTime;
                    if (p.crossFade && l.current != null)
                    {
                        if (l.next != null) { var old = l.current; l.current = l.next; l.next = null; Exit(li, l, old); if (!Valid(gen)) return; }
                        BeginTransition(li, l, p.target, start, p.durationFixed ? p.duration : p.duration * Len(l.current), entered);
                    }
                    else
                    {
                        var oldNext = l.next; var oldCur = l.current;
                        l.next = null;
                        l.current = MakeState(l, p.target, start);
                        Exit(li, l, oldNext); if (!Valid(gen)) return;
                        Exit(li, l, oldCur); if (!Valid(gen)) return;
                        Enter(li, l, l.current); entered.Add(l.current);
                    }
                    if (!Valid(gen)) return;
                }
            }
            if (l.current == null) return;
            if (!l.current.entered) { Enter(li, l, l.current); entered.Add(l.current); if (!Valid(gen)) return; }

            // 2. Advance time and fire clip events.
            var cur = l.current; var nxt = l.next;
            float prevNorm = cur.time / Len(cur);
            Advance(li, l, cur, dt, gen); if (!Valid(gen)) return;
            if (nxt != null) { Advance(li, l, nxt, dt, gen); if (!Valid(gen)) return; }
            if (l.current != cur) return; // an event changed the state

            // 3. Finish a running transition, or look for one to start.
            if (l.next != null)
            {
                // Progress counts seconds scaled only by the animator's speed, while a normalized
                // duration was turned into seconds from the source clip's length alone. With a 1 s
                // clip, duration 0.5 and state speed 2, the fade takes 0.5 s here. Unity measures
                // it in the source state's normalized time, which runs at the state speed, so it
                // takes 0.25 s.
                l.transElapsed += dt * Mathf.Abs(m_Speed);
                if (l.transElapsed >= l.transDuration) { var old = l.current; l.current = l.next; l.next = null; Exit(li, l, old); if (!Valid(gen)) return; }
            }
            else
            {
                float curNorm = cur.time / Len(cur);
                var t = PickTransition(l, cur, prevNorm, curNorm);
                if (t != null)
                {
                    foreach (var c in t.conditions)
                    {
                        Param p;
                        if (Params.TryGetValue(StringToHash(c.parameter ?? ""), out p) && p.type == AnimatorControllerParameterType.Trigger) p.b = false;
                    }
                    var target = l.def.FindState(t.to);
                    if (target != null)
                    {
                        BeginTransition(li, l, target, t.offset, t.hasFixedDuration ? t.duration : t.duration * Len(cur), entered);
                        if (!Valid(gen)) return;
                    }
                    else Warn("Transition to unknown state '" + t.to + "' (" + gameObject.name + ")");
                }
            }

            // 4. OnStateUpdate for the states that were already running.
            foreach (var s in new[] { l.current, l.next })
            {
                if (s == null || entered.Contains(s)) continue;
                foreach (var b in BehavioursOf(s.def))
                {
                    try { b.OnStateUpdate(this, Info(l, s), li); } catch (Exception ex) { Debug.LogException(ex, b); }
                    if (!Valid(gen)) return;
                }
            }
        }

        void BeginTransition(int li, LayerRt l, AnimatorControllerAsset.State target, float startNormalized, float durationSeconds, List<StateRt> entered)
        {
            int gen = m_Generation;
            var s = MakeState(l, target, startNormalized);
            if (durationSeconds <= 0f || l.current == null)
            {
                var old = l.current;
                l.current = s;
                l.next = null;
                Enter(li, l, s); entered.Add(s);
                if (!Valid(gen)) return;
                Exit(li, l, old);
                return;
            }
            l.next = s;
            l.transElapsed = 0f;
            l.transDuration = durationSeconds;
            Enter(li, l, s); entered.Add(s);
        }

        void Advance(int li, LayerRt l, StateRt s, float dt, int gen)
        {
            float from = s.time;
            s.time += dt * Rate(s);
            if (fireEvents && (li == 0 || l.weight > 0f) && s.clip != null)
            {
                if (s.fresh) from -= 1e-5f;
                var info = Info(l, s);
                AnimationEventDispatcher.FireBetween(gameObject, s.clip, from, s.time, s.clip.isLooping,
                    e => { e.isFiredByAnimator = true; e.animatorStateInfo = info; }, () => Valid(gen));
            }
            s.fresh = false;
        }

        AnimatorControllerAsset.Transition PickTransition(LayerRt l, StateRt cur, float prevNorm, float curNorm)
        {
            foreach (var t in l.def.transitions)
                if (string.IsNullOrEmpty(t.from) && (t.canTransitionToSelf || t.to != cur.def.name) && Passes(t, prevNorm, curNorm)) return t;
            foreach (var t in l.def.transitions)
                if (t.from == cur.def.name && Passes(t, prevNorm, curNorm)) return t;
            return null;
        }

        bool Passes(AnimatorControllerAsset.Transition t, float prevNorm, float curNorm)
        {
            if (!t.hasExitTime && (t.conditions == null || t.conditions.Count == 0)) return false;
            if (t.hasExitTime && !CrossedExitTime(t.exitTime, prevNorm, curNorm)) return false;
            if (t.conditions != null)
                foreach (var c in t.conditions) if (!Holds(c)) return false;
            return true;
        }

        static bool CrossedExitTime(float e, float prev, float cur)
        {
            if (cur < prev) { var x = prev; prev = cur; cur = x; }
            if (e >= 1f) return prev < e && e <= cur;
            if (cur < e) return false;
            double k = Math.Floor(cur - e);
            return e + k > prev;
        }

        bool Holds(AnimatorControllerAsset.Condition c)
        {
            Param p;
            if (string.IsNullOrEmpty(c.parameter) || !Params.TryGetValue(StringToHash(c.parameter), out p)) return false;
            float v = p.type == AnimatorControllerParameterType.Int ? p.i : p.f;
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return p.type == AnimatorControllerParameterType.Bool || p.type == AnimatorControllerParameterType.Trigger ? p.b : v != 0f;
                case AnimatorConditionMode.IfNot: return p.type == AnimatorControllerParameterType.Bool || p.type == AnimatorControllerParameterType.Trigger ? !p.b : v == 0f;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return p.type == AnimatorControllerParameterType.Int ? p.i == (int)c.threshold : v == c.threshold;
                case AnimatorConditionMode.NotEqual: return p.type == AnimatorControllerParameterType.Int ? p.i != (int)c.threshold : v != c.threshold;
            }
            return false;
        }

        // ---------------- look-at (nothing is posed) ----------------
    }
}
