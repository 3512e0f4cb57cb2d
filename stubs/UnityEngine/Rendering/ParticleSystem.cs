// Stand-in for UnityEngine.ParticleSystem (Unity engine): a system keeps its module settings and really simulates its
// particles' count and lifetimes over the engine's time (emission rate and bursts per cycle, start delay, looping,
// lifetimes, max particles), so isPlaying/isEmitting/IsAlive/particleCount behave as in Unity: playOnAwake plays when
// the object wakes or is re-activated, Stop lets live particles die out, and a non-looping system stops playing after
// duration + particle lifetime. Module structs write through to their system. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 7, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }

    public sealed partial class ParticleSystem : Component
    {
        // ---- settings (copied by Instantiate) ----
        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_Prewarm;
        bool m_PlayOnAwake = true;
        MinMaxCurve m_StartDelay = 0f;
        MinMaxCurve m_StartLifetime = 5f;
        MinMaxCurve m_StartSpeed = 5f;
        MinMaxCurve m_StartSize = 1f;
        MinMaxCurve m_StartRotation = 0f;
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_GravityModifier = 0f;
        float m_SimulationSpeed = 1f;
        bool m_UseUnscaledTime;
        int m_MaxParticles = 1000;
        ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        ParticleSystemStopAction m_StopAction;

        bool m_EmissionEnabled = true;
        MinMaxCurve m_RateOverTime = 10f;
        MinMaxCurve m_RateOverDistance = 0f;
        List<Burst> m_Bursts = new List<Burst>();

        bool m_ShapeEnabled = true;
        ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        float m_ShapeRadius = 1f, m_ShapeAngle = 25f, m_ShapeArc = 360f, m_ShapeLength = 5f, m_ShapeRadiusThickness = 1f, m_ShapeRandomDirection;
        Vector3 m_ShapePosition, m_ShapeRotation, m_ShapeScale = Vector3.one;

        uint m_RandomSeed;
        bool m_AutoRandomSeed = true;

        // ---- runtime state (not copied) ----
        [NonSerialized] bool m_Playing, m_Paused, m_Emitting, m_PendingAutoPlay, m_WasActive, m_Registered;
        [NonSerialized] float m_Time, m_Delay, m_EmitCarry, m_DistCarry;
        [NonSerialized] int m_PlayFrame = -1;
        [NonSerialized] Vector3 m_LastEmitterPos;
        [NonSerialized] List<Particle> m_Particles;
        [NonSerialized] System.Random m_Rng;

        List<Particle> Live { get { return m_Particles ?? (m_Particles = new List<Particle>()); } }
        /// <summary>
        /// With autoRandomSeed on, the seed comes from ParticleDriver's counter, which starts at
        /// 12345 and rises by one per system. Runs therefore repeat the same random sequences,
        /// unlike Unity, which picks a fresh seed. The generator is created once and is not
        /// reseeded on Play, only when randomSeed is assigned.
        /// </summary>
        System.Random Rng { get { return m_Rng ?? (m_Rng = new System.Random(m_AutoRandomSeed ? ParticleDriver.NextSeed() : (int)m_RandomSeed)); } }
        internal float Rand01() { return (float)Rng.NextDouble(); }

        // ---- lifecycle ----
        void Awake()
        {
            Register();
            m_WasActive = true;
            m_PendingAutoPlay = true;
        }

        void OnDestroy() { m_Particles?.Clear(); m_Playing = false; }

        void Register()
        {
            if (m_Registered) return;
            m_Registered = true;
            ParticleDriver.Add(this);
        }

        /// <summary>playOnAwake takes effect once, the first time anyone looks or the frame runs after waking/re-activation.</summary>
        void ResolveAutoPlay()
        {
            if (!m_PendingAutoPlay) return;
            m_PendingAutoPlay = false;
            if (m_PlayOnAwake && !m_Playing && !m_Paused) PlaySelf();
        }

        /// <summary>One frame; false once the system is gone.</summary>
        internal bool Tick()
        {
            if (this == null) return false;
            var go = gameObject;
            bool active = go.activeInHierarchy;
            if (!active)
            {
                if (m_WasActive) { m_WasActive = false; m_PendingAutoPlay = false; StopSelf(ParticleSystemStopBehavior.StopEmittingAndClear); }
                return true;
            }
            if (!m_WasActive) { m_WasActive = true; m_PendingAutoPlay = true; }
            ResolveAutoPlay();
            if (!m_Playing || m_PlayFrame == Time.frameCount) return true;
            float dt = (m_UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * m_SimulationSpeed;
            Advance(dt);
            return true;
        }

        // ---- control ----
        IEnumerable<ParticleSystem> Targets(bool withChildren)
        {
            if (!withChildren) { yield return this; yield break; }
            foreach (var ps in GetComponentsInChildren<ParticleSystem>()) yield return ps;
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var ps in Targets(withChildren)) ps.PlaySelf(); }

        void PlaySelf()
        {
            Register();
            m_PendingAutoPlay = false;
            if (m_Paused) { m_Paused = false; m_Playing = true; return; }
            if (m_Playing && m_Emitting) return;
            m_Playing = true;
            m_Emitting = true;
            m_Time = 0f;
            m_EmitCarry = 0f;
            m_DistCarry = 0f;
            m_Delay = Mathf.Max(0f, m_StartDelay.Evaluate(0f, Rand01()));
            m_PlayFrame = Time.frameCount;
            m_LastEmitterPos = transform.position;
            if (m_Prewarm && m_Loop) Advance(m_Duration, false);
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (var ps in Targets(withChildren)) ps.StopSelf(stopBehavior); }

        void StopSelf(ParticleSystemStopBehavior behavior)
        {
            m_PendingAutoPlay = false;
            m_Emitting = false;
            m_Paused = false;
            if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) Live.Clear();
            if (Live.Count == 0) m_Playing = false;
            else m_Playing = true;
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.ResolveAutoPlay();
                if (ps.m_Playing) { ps.m_Playing = false; ps.m_Paused = true; }
            }
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.ResolveAutoPlay();
                ps.Live.Clear();
                if (!ps.m_Emitting) ps.m_Playing = false;
            }
        }

        public void Emit(int count)
        {
            ResolveAutoPlay();
            Register();
            for (int i = 0; i < count; i++) Spawn(CycleFraction());
            if (!m_Playing && !m_Paused && Live.Count > 0) { m_Playing = true; m_PlayFrame = Time.frameCount; }
        }

        public void Emit(EmitParams emitParams, int count)
        {
            ResolveAutoPlay();
            Register();
            for (int i = 0; i < count; i++)
            {
                var p = Spawn(CycleFraction());
                if (emitParams.m_Pos.HasValue) p.position = emitParams.m_Pos.Value;
                if (emitParams.m_Vel.HasValue) p.velocity = emitParams.m_Vel.Value;
                if (emitParams.m_Life.HasValue) { p.startLifetime = p.remainingLifetime = emitParams.m_Life.Value; }
                if (emitParams.m_Size.HasValue) p.startSize = emitParams.m_Size.Value;
                if (emitParams.m_Color.HasValue) p.startColor = emitParams.m_Color.Value;
                Live[Live.Count - 1] = p;
            }
            if (!m_Playing && !m_Paused && Live.Count > 0) { m_Playing = true; m_PlayFrame = Time.frameCount; }
        }

        /// <summary>Fast-forwards by t seconds and leaves the system paused, as Unity's Simulate does.</summary>
        public void Simulate(float t) { Simulate(t, true, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.m_PendingAutoPlay = false;
                if (restart || (!ps.m_Playing && !ps.m_Paused))
                {
                    ps.Live.Clear();
                    ps.m_Paused = false;
                    ps.m_Playing = false;
                    ps.PlaySelf();
                }
                // fixedTimeStep is ignored: the whole t is advanced in one call. Unity, when
                // fixedTimeStep is true, steps the system in increments of Time.fixedDeltaTime, so
                // curve and burst sampling can differ slightly between the two.
                ps.Advance(t);
                if (ps.m_Playing) { ps.m_Playing = false; ps.m_Paused = true; }
            }
        }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Targets(withChildren))
            {
                ps.ResolveAutoPlay();
                if (ps.m_Emitting && (ps.m_Playing || ps.m_Paused)) return true;
                if (ps.Live.Count > 0) return true;
            }
            return false;
        }

        public bool isPlaying { get { ResolveAutoPlay(); return m_Playing; } }
        public bool isStopped { get { ResolveAutoPlay(); return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { ResolveAutoPlay(); return m_Emitting && m_Playing; } }
        public int particleCount { get { ResolveAutoPlay(); return Live.Count; } }

        /// <summary>Playback position within the current cycle, in seconds.</summary>
        public float time
        {
            get
            {
                ResolveAutoPlay();
                float t = Mathf.Max(0f, m_Time - m_Delay);
                return m_Loop && m_Duration > 0f ? t % m_Duration : Mathf.Min(t, m_Duration);
            }
            set { m_Time = m_Delay + Mathf.Max(0f, value); }
        }

        public uint randomSeed { get { return m_RandomSeed; } set { m_RandomSeed = value; m_Rng = null; } }

        // Legacy properties that forward to the modules.
        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float startDelay { get { return m_StartDelay.constant; } set { m_StartDelay = value; } }
        public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }

        // ---- particles ----
        public int GetParticles(Particle[] particles) { return GetParticles(particles, particles.Length, 0); }
        public int GetParticles(Particle[] particles, int size) { return GetParticles(particles, size, 0); }
        public int GetParticles(Particle[] particles, int size, int offset)
        {
            int n = Math.Max(0, Math.Min(Math.Min(size, particles.Length), Live.Count - offset));
            for (int i = 0; i < n; i++) particles[i] = Live[offset + i];
            return n;
        }

        public void SetParticles(Particle[] particles) { SetParticles(particles, particles.Length, 0); }
        public void SetParticles(Particle[] particles, int size) { SetParticles(particles, size, 0); }
        public void SetParticles(Particle[] particles, int size, int offset)
        {
            var l = Live;
            if (offset == 0) l.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
            {
                if (particles[i].remainingLifetime <= 0f) continue;
                if (offset + i < l.Count) l[offset + i] = particles[i]; else l.Add(particles[i]);
            }
            if (l.Count > 0 && !m_Playing && !m_Paused) m_Playing = true;
        }

        // ---- simulation ----
        float CycleFraction()
        {
            if (m_Duration <= 0f) return 0f;
            float t = Mathf.Max(0f, m_Time - m_Delay);
            return m_Loop ? (t % m_Duration) / m_Duration : Mathf.Clamp01(t / m_Duration);
        }

        Particle Spawn(float cycleFraction)
        {
            var p = new Particle();
            float life = Mathf.Max(0f, m_StartLifetime.Evaluate(cycleFraction, Rand01()));
            p.startLifetime = p.remainingLifetime = life;
            p.startSize = m_StartSize.Evaluate(cycleFraction, Rand01());
            p.startColor = m_StartColor.Evaluate(cycleFraction, Rand01());
            p.rotation = m_StartRotation.Evaluate(cycleFraction, Rand01()) * Mathf.Rad2Deg;
            p.randomSeed = (uint)Rng.Next();
            Vector3 localPos, localDir;
            ShapeSample(out localPos, out localDir);
            var t = transform;
            var rot = t.rotation * Quaternion.Euler(m_ShapeRotation);
            var scaled = Vector3.Scale(localPos, m_ShapeScale) + m_ShapePosition;
            p.position = t.position + t.rotation * Vector3.Scale(scaled, m_ScalingMode == ParticleSystemScalingMode.Hierarchy ? t.lossyScale : t.localScale);
            p.velocity = (rot * localDir).normalized * m_StartSpeed.Evaluate(cycleFraction, Rand01());
            if (Live.Count < m_MaxParticles) Live.Add(p);
            return p;
        }

        void ShapeSample(out Vector3 pos, out Vector3 dir)
        {
            if (!m_ShapeEnabled) { pos = Vector3.zero; dir = Vector3.forward; return; }
            var onSphere = RandomUnit();
            switch (m_ShapeType)
            {
                case ParticleSystemShapeType.Sphere:
                case ParticleSystemShapeType.Hemisphere:
                    if (m_ShapeType == ParticleSystemShapeType.Hemisphere && onSphere.z < 0f) onSphere.z = -onSphere.z;
                    pos = onSphere * m_ShapeRadius * Mathf.Lerp(1f, Rand01(), m_ShapeRadiusThickness);
                    dir = onSphere;
                    break;
                case ParticleSystemShapeType.Box:
                // BoxShell and BoxEdge are treated as a solid Box. Positions are uniform inside a
                // unit cube (later scaled by the shape scale) and every direction is +Z. Unity
                // emits these two from the box's faces and edges only.
                case ParticleSystemShapeType.BoxShell:
                case ParticleSystemShapeType.BoxEdge:
                    pos = new Vector3(Rand01() - 0.5f, Rand01() - 0.5f, Rand01() - 0.5f);
                    dir = Vector3.forward;
                    break;
                case ParticleSystemShapeType.Circle:
                    {
                        float a = Rand01() * m_ShapeArc * Mathf.Deg2Rad;
                        var d = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f);
                        pos = d * m_ShapeRadius * Mathf.Lerp(1f, Rand01(), m_ShapeRadiusThickness);
                        dir = d;
                        break;
                    }
                case ParticleSystemShapeType.Cone:
                // ConeVolume is handled exactly like Cone: particles start on the base disc, and
                // m_ShapeLength is never read. Unity spreads ConeVolume particles through the
                // cone's volume up to that length.
                case ParticleSystemShapeType.ConeVolume:
                    {
                        float a = Rand01() * m_ShapeArc * Mathf.Deg2Rad;
                        float r = m_ShapeRadius * Mathf.Lerp(1f, Mathf.Sqrt(Rand01()), m_ShapeRadiusThickness);
                        var radial = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f);
                        pos = radial * r;
                        float spread = Mathf.Tan(Mathf.Clamp(m_ShapeAngle, 0f, 89.9f) * Mathf.Deg2Rad) * (m_ShapeRadius > 0f ? r / m_ShapeRadius : 1f);
                        dir = (Vector3.forward + radial * spread).normalized;
                        break;
                    }
                // Mesh, renderer, sprite, edge, donut and rectangle shapes all emit from the shape
                // origin straight along +Z here, with no sampling of the shape. Unity emits from
                // the actual surface or outline. shapeRandomDirection below still applies.
                default:
                    pos = Vector3.zero;
                    dir = Vector3.forward;
                    break;
            }
            if (m_ShapeRandomDirection > 0f) dir = Vector3.Slerp(dir, onSphere, m_ShapeRandomDirection);
        }

        Vector3 RandomUnit()
        {
            float z = Rand01() * 2f - 1f, a = Rand01() * Mathf.PI * 2f, r = Mathf.Sqrt(1f - z * z);
            return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
        }

        /// <summary>Ages particles and emits new ones over dt seconds of system time.</summary>
        void Advance(float dt, bool allowStopActions = true)
        {
            if (dt <= 0f) return;
            AgeParticles(dt);
            if (m_Emitting) EmitOver(dt);
            else m_Time += dt;
            if (!m_Emitting && Live.Count == 0 && m_Playing)
            {
                m_Playing = false;
                if (allowStopActions) RunStopAction();
            }
        }

        void AgeParticles(float dt)
        {
            var l = Live;
            Vector3 gravity = Physics.gravity;
            for (int i = l.Count - 1; i >= 0; i--)
            {
                var p = l[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { l.RemoveAt(i); continue; }
                p.velocity += gravity * m_GravityModifier.Evaluate(1f - p.remainingLifetime / Mathf.Max(p.startLifetime, 1e-6f), 0.5f) * dt;
                p.position += p.velocity * dt;
                p.rotation += p.angularVelocity * dt;
                l[i] = p;
            }
        }

        void EmitOver(float dt)
        {
            float dur = Mathf.Max(m_Duration, 0.0001f);
            float remaining = dt;
            // Distance-driven emission uses the whole step's movement.
            var pos = transform.position;
            if (m_EmissionEnabled)
            {
                m_DistCarry += (pos - m_LastEmitterPos).magnitude * Mathf.Max(0f, m_RateOverDistance.Evaluate(CycleFraction(), Rand01()));
                int nd = (int)m_DistCarry;
                m_DistCarry -= nd;
                for (int i = 0; i < nd; i++) Spawn(CycleFraction());
            }
            m_LastEmitterPos = pos;

            while (remaining > 0f && m_Emitting)
            {
                // Start delay: nothing emitted yet.
                if (m_Time < m_Delay)
                {
                    float wait = Mathf.Min(remaining, m_Delay - m_Time);
                    m_Time += wait;
                    remaining -= wait;
                    continue;
                }
                float sysT = m_Time - m_Delay;
                int cycle = (int)(sysT / dur);
                float cycleT = sysT - cycle * dur;
                if (!m_Loop && sysT >= dur) { m_Emitting = false; m_Time += remaining; break; }
                float step = Mathf.Min(remaining, dur - cycleT);
                if (step <= 0f) step = Mathf.Min(remaining, dur);
                float endT = cycleT + step;
                if (m_EmissionEnabled)
                {
                    float rate = Mathf.Max(0f, m_RateOverTime.Evaluate(cycleT / dur, Rand01()));
                    m_EmitCarry += rate * step;
                    int n = (int)m_EmitCarry;
                    m_EmitCarry -= n;
                    for (int i = 0; i < n; i++) Spawn(cycleT / dur);
                    foreach (var b in m_Bursts) EmitBurst(b, cycleT, endT);
                }
                m_Time += step;
                remaining -= step;
                if (!m_Loop && m_Time - m_Delay >= dur - 1e-6f) { m_Emitting = false; m_Time += remaining; break; }
            }
        }

        /// <summary>Fires the burst's repeats that fall in [from, to) of the current cycle.</summary>
        void EmitBurst(Burst b, float from, float to)
        {
            int cycles = b.cycleCount <= 0 ? int.MaxValue : b.cycleCount;
            float interval = Mathf.Max(b.repeatInterval, 0.0001f);
            int first = from > b.time ? (int)Math.Ceiling((from - b.time) / interval - 1e-6) : 0;
            for (int k = Math.Max(0, first - 1); k < cycles; k++)
            {
                float t = b.time + k * interval;
                if (t >= to) break;
                if (t < from) continue;
                if (b.probability < 1f && Rand01() > b.probability) continue;
                int count = Mathf.RoundToInt(b.count.Evaluate(0f, Rand01()));
                for (int i = 0; i < count; i++) Spawn(t / Mathf.Max(m_Duration, 0.0001f));
                if (b.cycleCount == 1) break;
            }
        }

        void RunStopAction()
        {
            switch (m_StopAction)
            {
                case ParticleSystemStopAction.Disable: gameObject.SetActive(false); break;
                case ParticleSystemStopAction.Destroy: Destroy(gameObject); break;
                case ParticleSystemStopAction.Callback: gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver); break;
            }
        }

        // ---- modules: views that read and write the owning system ----
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem m_PS;
            internal MainModule(ParticleSystem ps) { m_PS = ps; }
            /// <summary>
            /// Values are only clamped to at least 0.05 seconds; the change is accepted even while
            /// the system plays. Unity refuses to change duration on a playing system and logs an
            /// error.
            /// </summary>
            public float duration { get { return m_PS.m_Duration; } set { m_PS.m_Duration = Mathf.Max(0.05f, value); } }
            public bool loop { get { return m_PS.m_Loop; } set { m_PS.m_Loop = value; } }
            public bool playOnAwake { get { return m_PS.m_PlayOnAwake; } set { m_PS.m_PlayOnAwake = value; } }
            public MinMaxCurve startDelay { get { return m_PS.m_StartDelay; } set { m_PS.m_StartDelay = value; } }
            public MinMaxCurve startLifetime { get { return m_PS.m_StartLifetime; } set { m_PS.m_StartLifetime = value; } }
            public MinMaxCurve startSize { get { return m_PS.m_StartSize; } set { m_PS.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return m_PS.m_StartColor; } set { m_PS.m_StartColor = value; } }
            public ParticleSystemStopAction stopAction { get { return m_PS.m_StopAction; } set { m_PS.m_StopAction = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_PS;
            internal EmissionModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_EmissionEnabled; } set { m_PS.m_EmissionEnabled = value; } }
            public void SetBursts(Burst[] bursts) { SetBursts(bursts, bursts.Length); }
            public void SetBursts(Burst[] bursts, int size) { m_PS.m_Bursts.Clear(); for (int i = 0; i < size && i < bursts.Length; i++) m_PS.m_Bursts.Add(bursts[i]); }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_PS;
            internal ShapeModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_ShapeEnabled; } set { m_PS.m_ShapeEnabled = value; } }
            public float radius { get { return m_PS.m_ShapeRadius; } set { m_PS.m_ShapeRadius = value; } }
            public float angle { get { return m_PS.m_ShapeAngle; } set { m_PS.m_ShapeAngle = value; } }
            public float arc { get { return m_PS.m_ShapeArc; } set { m_PS.m_ShapeArc = value; } }
            public float length { get { return m_PS.m_ShapeLength; } set { m_PS.m_ShapeLength = value; } }
            public Vector3 position { get { return m_PS.m_ShapePosition; } set { m_PS.m_ShapePosition = value; } }
            public Vector3 rotation { get { return m_PS.m_ShapeRotation; } set { m_PS.m_ShapeRotation = value; } }
            public Vector3 scale { get { return m_PS.m_ShapeScale; } set { m_PS.m_ShapeScale = value; } }
        }

        // ---- value types ----
        [Serializable]
        public struct MinMaxCurve
        {
            ParticleSystemCurveMode m_Mode;
            float m_CurveMultiplier, m_ConstantMin, m_ConstantMax;
            AnimationCurve m_CurveMin, m_CurveMax;

            public MinMaxCurve(float constant) { m_Mode = ParticleSystemCurveMode.Constant; m_ConstantMin = m_ConstantMax = constant; m_CurveMultiplier = 1f; m_CurveMin = m_CurveMax = null; }
            public MinMaxCurve(float min, float max) { m_Mode = ParticleSystemCurveMode.TwoConstants; m_ConstantMin = min; m_ConstantMax = max; m_CurveMultiplier = 1f; m_CurveMin = m_CurveMax = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { m_Mode = ParticleSystemCurveMode.Curve; m_CurveMultiplier = multiplier; m_CurveMax = curve; m_CurveMin = null; m_ConstantMin = m_ConstantMax = 0f; }
            public MinMaxCurve(float multiplier, AnimationCurve min, AnimationCurve max) { m_Mode = ParticleSystemCurveMode.TwoCurves; m_CurveMultiplier = multiplier; m_CurveMin = min; m_CurveMax = max; m_ConstantMin = m_ConstantMax = 0f; }

            public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
            public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public AnimationCurve curve { get { return m_CurveMax; } set { m_CurveMax = value; } }

            public float Evaluate(float time) { return Evaluate(time, 1f); }
            public float Evaluate(float time, float lerpFactor)
            {
                switch (m_Mode)
                {
                    case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve: return (m_CurveMax != null ? m_CurveMax.Evaluate(time) : 0f) * m_CurveMultiplier;
                    case ParticleSystemCurveMode.TwoCurves:
                        return Mathf.Lerp(m_CurveMin != null ? m_CurveMin.Evaluate(time) : 0f, m_CurveMax != null ? m_CurveMax.Evaluate(time) : 0f, lerpFactor) * m_CurveMultiplier;
                    default: return m_ConstantMax;
                }
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            ParticleSystemGradientMode m_Mode;
            Color m_ColorMin, m_ColorMax;
            Gradient m_GradientMin, m_GradientMax;

            public MinMaxGradient(Color color) { m_Mode = ParticleSystemGradientMode.Color; m_ColorMin = m_ColorMax = color; m_GradientMin = m_GradientMax = null; }
            public MinMaxGradient(Color min, Color max) { m_Mode = ParticleSystemGradientMode.TwoColors; m_ColorMin = min; m_ColorMax = max; m_GradientMin = m_GradientMax = null; }
            public MinMaxGradient(Gradient gradient) { m_Mode = ParticleSystemGradientMode.Gradient; m_GradientMax = gradient; m_GradientMin = null; m_ColorMin = m_ColorMax = Color.white; }
            public MinMaxGradient(Gradient min, Gradient max) { m_Mode = ParticleSystemGradientMode.TwoGradients; m_GradientMin = min; m_GradientMax = max; m_ColorMin = m_ColorMax = Color.white; }

            public ParticleSystemGradientMode mode { get { return m_Mode; } set { m_Mode = value; } }
            public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
            public Gradient gradient { get { return m_GradientMax; } set { m_GradientMax = value; } }

            public Color Evaluate(float time) { return Evaluate(time, 1f); }
            public Color Evaluate(float time, float lerpFactor)
            {
                switch (m_Mode)
                {
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(m_ColorMin, m_ColorMax, lerpFactor);
                    case ParticleSystemGradientMode.Gradient: return m_GradientMax != null ? m_GradientMax.Evaluate(time) : Color.white;
                    case ParticleSystemGradientMode.TwoGradients:
                        return Color.Lerp(m_GradientMin != null ? m_GradientMin.Evaluate(time) : Color.white, m_GradientMax != null ? m_GradientMax.Evaluate(time) : Color.white, lerpFactor);
                    case ParticleSystemGradientMode.RandomColor: return m_GradientMax != null ? m_GradientMax.Evaluate(lerpFactor) : Color.white;
                    default: return m_ColorMax;
                }
            }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        [Serializable]
        public struct Burst
        {
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public short minCount { get { return (short)count.constantMin; } set { var c = count; c.constantMin = value; count = c; } }
            public short maxCount { get { return (short)count.constantMax; } set { var c = count; c.constantMax = value; count = c; } }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
            public float probability { get; set; }

            public Burst(float time, short count) : this(time, new MinMaxCurve(count), 1, 0.01f) { }
            public Burst(float time, short minCount, short maxCount) : this(time, new MinMaxCurve(minCount, maxCount), 1, 0.01f) { }
            public Burst(float time, short minCount, short maxCount, int cycleCount, float repeatInterval) : this(time, new MinMaxCurve(minCount, maxCount), cycleCount, repeatInterval) { }
            public Burst(float time, MinMaxCurve count) : this(time, count, 1, 0.01f) { }
            public Burst(float time, MinMaxCurve count, int cycleCount, float repeatInterval)
            {
                this.time = time; this.count = count; this.cycleCount = cycleCount; this.repeatInterval = repeatInterval; probability = 1f;
            }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float angularVelocity { get; set; }
            public float rotation { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
            public uint randomSeed { get; set; }
        }

        public struct EmitParams
        {
            internal Vector3? m_Pos, m_Vel;
            internal float? m_Life, m_Size;
            internal Color32? m_Color;
            public Vector3 position { get { return m_Pos ?? Vector3.zero; } set { m_Pos = value; } }
            public Vector3 velocity { get { return m_Vel ?? Vector3.zero; } set { m_Vel = value; } }
            public float startLifetime { get { return m_Life ?? 0f; } set { m_Life = value; } }
            public float startSize { get { return m_Size ?? 0f; } set { m_Size = value; } }
            public Color32 startColor { get { return m_Color ?? new Color32(255, 255, 255, 255); } set { m_Color = value; } }
        }
    }

    internal static class ParticleDriver
    {
        static readonly List<ParticleSystem> s_Systems = new List<ParticleSystem>();
        static int s_Seed = 12345;

        internal static int NextSeed() { return s_Seed++; }

        public static void Add(ParticleSystem ps)
        {
            // Re-subscribing each time keeps exactly one handler, even after EngineLoop.Reset cleared the hooks.
            EngineLoop.OnLateUpdate -= Tick;
            EngineLoop.OnLateUpdate += Tick;
            s_Systems.Add(ps);
        }

        static void Tick()
        {
            var list = s_Systems.ToArray();
            var dead = new List<ParticleSystem>();
            foreach (var ps in list) if (!ps.Tick()) dead.Add(ps);
            foreach (var ps in dead) s_Systems.Remove(ps);
        }
    }
}
