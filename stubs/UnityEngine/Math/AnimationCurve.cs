// Stand-in for UnityEngine.AnimationCurve, Keyframe, WeightedMode and WrapMode (Unity engine): keyed float curves with Hermite/Bezier interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    public enum WeightedMode
    {
        None = 0,
        In = 1,
        Out = 2,
        Both = 3,
    }

    [Serializable]
    public struct Keyframe
    {
        internal const float kDefaultWeight = 1f / 3f;

        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;
        int m_WeightedMode;
        float m_InWeight;
        float m_OutWeight;
        int m_TangentMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
            : this(time, value, inTangent, outTangent, kDefaultWeight, kDefaultWeight) { }

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            m_Time = time; m_Value = value;
            m_InTangent = inTangent; m_OutTangent = outTangent;
            m_WeightedMode = 0;
            m_InWeight = inWeight; m_OutWeight = outWeight;
            m_TangentMode = 0;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
        public WeightedMode weightedMode { get => (WeightedMode)m_WeightedMode; set => m_WeightedMode = (int)value; }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        // Always kept sorted by time.
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys.Clear();
                if (value != null) m_Keys.AddRange(value);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) =>
            new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Adds a key with automatically smoothed tangents; returns its index, or -1 if a key already exists at that time.
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index >= 0) SmoothTangents(index, 0f);
            return index;
        }

        // Adds the key as given; returns its index, or -1 if a key already exists at that time.
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time) index++;
            if (index < m_Keys.Count && m_Keys[index].time == key.time) return -1;
            m_Keys.Insert(index, key);
            return index;
        }

        // Sets in/out tangents from neighbouring keys; weight in [-1, 1] biases towards the incoming (+) or outgoing (-) slope.
        public void SmoothTangents(int index, float weight)
        {
            if (index < 0 || index >= m_Keys.Count) return;
            Keyframe k = m_Keys[index];
            float slope = 0f;
            bool hasPrev = index > 0, hasNext = index < m_Keys.Count - 1;
            if (hasPrev && hasNext)
            {
                Keyframe p = m_Keys[index - 1], n = m_Keys[index + 1];
                float inSlope = (k.value - p.value) / (k.time - p.time);
                float outSlope = (n.value - k.value) / (n.time - k.time);
                slope = (1f + weight) * 0.5f * inSlope + (1f - weight) * 0.5f * outSlope;
            }
            else if (hasPrev)
            {
                Keyframe p = m_Keys[index - 1];
                slope = (k.value - p.value) / (k.time - p.time);
            }
            else if (hasNext)
            {
                Keyframe n = m_Keys[index + 1];
                slope = (n.value - k.value) / (n.time - k.time);
            }
            k.inTangent = slope;
            k.outTangent = slope;
            m_Keys[index] = k;
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0) return 0f;
            if (count == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[count - 1].time, span = end - start;
            if (time < start) time = WrapTime(time, start, span, preWrapMode);
            else if (time > end) time = WrapTime(time, start, span, postWrapMode);
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[count - 1].value;

            // Binary search for the segment [lo, lo + 1] containing time.
            int lo = 0, hi = count - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) >> 1;
                if (m_Keys[mid].time <= time) lo = mid; else hi = mid;
            }
            return EvaluateSegment(m_Keys[lo], m_Keys[lo + 1], time);
        }

        static float WrapTime(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f) return start;
            switch (mode)
            {
                case WrapMode.Loop: return start + Mathf.Repeat(time - start, span);
                case WrapMode.PingPong: return start + Mathf.PingPong(time - start, span);
                default: return Mathf.Clamp(time, start, start + span);
            }
        }

        static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k0.value;
            float m0 = k0.outTangent, m1 = k1.inTangent;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value; // stepped
            float t = (time - k0.time) / dt;

            bool weightedOut = (k0.weightedMode & WeightedMode.Out) != 0;
            bool weightedIn = (k1.weightedMode & WeightedMode.In) != 0;
            if (weightedOut || weightedIn)
            {
                float w0 = weightedOut ? Mathf.Clamp01(k0.outWeight) : Keyframe.kDefaultWeight;
                float w1 = weightedIn ? Mathf.Clamp01(k1.inWeight) : Keyframe.kDefaultWeight;
                float y1 = k0.value + w0 * dt * m0, y2 = k1.value - w1 * dt * m1;
                float u = SolveBezierX(w0, 1f - w1, t);
                return Bezier(k0.value, y1, y2, k1.value, u);
            }

            // Cubic Hermite with tangents scaled to the segment length.
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
            return h00 * k0.value + h10 * m0 * dt + h01 * k1.value + h11 * m1 * dt;
        }

        static float Bezier(float p0, float p1, float p2, float p3, float u)
        {
            float v = 1f - u;
            return v * v * v * p0 + 3f * v * v * u * p1 + 3f * v * u * u * p2 + u * u * u * p3;
        }

        // Finds u with Bezier(0, x1, x2, 1, u) == x by bisection (monotonic for control x in [0, 1]).
        static float SolveBezierX(float x1, float x2, float x)
        {
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 32; i++)
            {
                float mid = (lo + hi) * 0.5f;
                if (Bezier(0f, x1, x2, 1f, mid) < x) lo = mid; else hi = mid;
            }
            return (lo + hi) * 0.5f;
        }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (preWrapMode != other.preWrapMode || postWrapMode != other.postWrapMode || m_Keys.Count != other.m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }

        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);

        public override int GetHashCode()
        {
            int h = m_Keys.Count;
            foreach (var k in m_Keys) h = h * 31 + k.time.GetHashCode() ^ k.value.GetHashCode();
            return h;
        }
    }
}
