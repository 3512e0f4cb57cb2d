// Stand-in for DOTween's TweenerCore and value plugins (DG.Tweening.Core, a tween library): a tweener reading its
// start value through a getter when it first runs and writing eased values through a setter, for float, int,
// Vector2/3, Color, Quaternion (euler with RotateMode, or slerp), paths and punch/shake keyframes.
using System;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { void Reset(); }
    public struct NoOptions : IPlugOptions { public void Reset() { } }
    public struct FloatOptions : IPlugOptions { public bool snapping; public void Reset() { snapping = false; } }
    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint; public bool snapping;
        public void Reset() { axisConstraint = AxisConstraint.None; snapping = false; }
    }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; public void Reset() { alphaOnly = false; } }
    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode; public AxisConstraint axisConstraint; public Vector3 up;
        public void Reset() { rotateMode = RotateMode.Fast; axisConstraint = AxisConstraint.None; up = Vector3.zero; }
    }
    public struct PathOptions : IPlugOptions
    {
        /// <summary>
        /// Only the path mode and the closed flag are kept here, unlike DOTween's PathOptions,
        /// which also carries orientation settings such as the orient type, look-ahead and look-at
        /// target.
        /// </summary>
        public PathMode mode; public bool isClosedPath;
        public void Reset() { mode = PathMode.Ignore; isClosedPath = false; }
    }
    /// <summary>Punch/shake: the values are offsets reached at equal time steps, the last one back at zero.</summary>
    public struct Vector3ArrayOptions : IPlugOptions
    {
        /// <summary>
        /// No per-keyframe durations array is kept here, unlike DOTween's Vector3ArrayOptions,
        /// which gives each keyframe its own duration; so keyframes here always split a loop into
        /// equal time steps.
        /// </summary>
        public AxisConstraint axisConstraint; public bool snapping; internal bool eulerToRotation;
        public void Reset() { axisConstraint = AxisConstraint.None; snapping = false; }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal readonly Plugins.TweenPlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore(Plugins.TweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            this.plugin = plugin; this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
        }

        internal override bool Startup()
        {
            if (TargetDestroyed) return false;
            try
            {
                startValue = plugin.ConvertToStartValue(this, getter());
                if (isRelative) endValue = plugin.Add(startValue, endValue);
                plugin.SetChangeValue(this);
                if (isSpeedBased) duration = plugin.SpeedBasedDuration(this, duration);
            }
            catch (Exception e)
            {
                DOTween.Warn("a tween was killed (safe mode) because reading its start value failed: " + e.Message);
                return false;
            }
            return true;
        }

        internal override void ApplyPosition(int loopIndex, float position, bool isUpdate)
        {
            if (TargetDestroyed) { if (!isSequenced) DoKill(); return; }
            float t = duration > 0f ? position / duration : 1f;
            int increments = 0;
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1) t = 1f - t;
            else if (loopType == LoopType.Incremental) increments = loopIndex;
            try { setter(plugin.Evaluate(this, Eased(t), increments)); }
            catch (Exception e)
            {
                DOTween.Warn("a tween was killed (safe mode) because setting its value failed: " + e.Message);
                if (!isSequenced) DoKill();
            }
        }
    }
}

namespace DG.Tweening.Plugins
{
    using DG.Tweening.Core;

    internal abstract class TweenPlugin<T1, T2, TO> where TO : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TO> t, T1 value);
        public abstract T2 Add(T2 a, T2 b);
        public abstract void SetChangeValue(TweenerCore<T1, T2, TO> t);
        public abstract float SpeedBasedDuration(TweenerCore<T1, T2, TO> t, float unitsPerSecond);
        public abstract T1 Evaluate(TweenerCore<T1, T2, TO> t, float eased, int increments);

        protected static float Snap(float v, bool snap) { return snap ? (float)Math.Round(v) : v; }
        protected static Vector3 Constrain(Vector3 v, Vector3 current, AxisConstraint ax, bool snap)
        {
            switch (ax)
            {
                case AxisConstraint.X: current.x = v.x; v = current; break;
                case AxisConstraint.Y: current.y = v.y; v = current; break;
                case AxisConstraint.Z: current.z = v.z; v = current; break;
            }
            return snap ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }
        protected static float ConstrainedLength(Vector3 c, AxisConstraint ax)
        {
            switch (ax) { case AxisConstraint.X: return Math.Abs(c.x); case AxisConstraint.Y: return Math.Abs(c.y); case AxisConstraint.Z: return Math.Abs(c.z); }
            return c.magnitude;
        }
    }

    internal sealed class FloatPlugin : TweenPlugin<float, float, FloatOptions>
    {
        public static readonly FloatPlugin Instance = new FloatPlugin();
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float v) { return v; }
        public override float Add(float a, float b) { return a + b; }
        public override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override float SpeedBasedDuration(TweenerCore<float, float, FloatOptions> t, float u) { return Math.Abs(t.changeValue) / u; }
        public override float Evaluate(TweenerCore<float, float, FloatOptions> t, float e, int inc)
        { return Snap(t.startValue + t.changeValue * (e + inc), t.plugOptions.snapping); }
    }

    internal sealed class IntPlugin : TweenPlugin<int, int, NoOptions>
    {
        public static readonly IntPlugin Instance = new IntPlugin();
        public override int ConvertToStartValue(TweenerCore<int, int, NoOptions> t, int v) { return v; }
        public override int Add(int a, int b) { return a + b; }
        public override void SetChangeValue(TweenerCore<int, int, NoOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override float SpeedBasedDuration(TweenerCore<int, int, NoOptions> t, float u) { return Math.Abs(t.changeValue) / u; }
        public override int Evaluate(TweenerCore<int, int, NoOptions> t, float e, int inc)
        { return (int)Math.Round(t.startValue + t.changeValue * (e + inc)); }
    }

    internal sealed class Vector2Plugin : TweenPlugin<Vector2, Vector2, VectorOptions>
    {
        public static readonly Vector2Plugin Instance = new Vector2Plugin();
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 v) { return v; }
        public override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override float SpeedBasedDuration(TweenerCore<Vector2, Vector2, VectorOptions> t, float u)
        { return ConstrainedLength(new Vector3(t.changeValue.x, t.changeValue.y, 0f), t.plugOptions.axisConstraint) / u; }
        public override Vector2 Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, float e, int inc)
        {
            Vector2 v = t.startValue + t.changeValue * (e + inc);
            var o = t.plugOptions;
            if (o.axisConstraint == AxisConstraint.None && !o.snapping) return v;
            Vector2 cur = o.axisConstraint == AxisConstraint.None ? v : t.getter();
            Vector3 r = Constrain(new Vector3(v.x, v.y, 0f), new Vector3(cur.x, cur.y, 0f), o.axisConstraint, o.snapping);
            return new Vector2(r.x, r.y);
        }
    }

    internal sealed class Vector3Plugin : TweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public static readonly Vector3Plugin Instance = new Vector3Plugin();
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 v) { return v; }
        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override float SpeedBasedDuration(TweenerCore<Vector3, Vector3, VectorOptions> t, float u)
        { return ConstrainedLength(t.changeValue, t.plugOptions.axisConstraint) / u; }
        public override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, float e, int inc)
        {
            Vector3 v = t.startValue + t.changeValue * (e + inc);
            var o = t.plugOptions;
            if (o.axisConstraint == AxisConstraint.None && !o.snapping) return v;
            return Constrain(v, o.axisConstraint == AxisConstraint.None ? v : t.getter(), o.axisConstraint, o.snapping);
        }
    }

    internal sealed class ColorPlugin : TweenPlugin<Color, Color, ColorOptions>
    {
        public static readonly ColorPlugin Instance = new ColorPlugin();
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color v) { return v; }
        public override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        public override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t)
        { Color s = t.startValue, e = t.endValue; t.changeValue = new Color(e.r - s.r, e.g - s.g, e.b - s.b, e.a - s.a); }
        public override float SpeedBasedDuration(TweenerCore<Color, Color, ColorOptions> t, float u)
        { Color c = t.changeValue; return (t.plugOptions.alphaOnly ? Math.Abs(c.a) : (float)Math.Sqrt(c.r * c.r + c.g * c.g + c.b * c.b + c.a * c.a)) / u; }
        public override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, float e, int inc)
        {
            float k = e + inc;
            Color s = t.startValue, c = t.changeValue;
            if (t.plugOptions.alphaOnly) { Color cur = t.getter(); cur.a = s.a + c.a * k; return cur; }
            return new Color(s.r + c.r * k, s.g + c.g * k, s.b + c.b * k, s.a + c.a * k);
        }
    }

    /// <summary>Euler-angle rotation tweens (DORotate/DOLocalRotate) following RotateMode.</summary>
    internal sealed class QuaternionPlugin : TweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        public static readonly QuaternionPlugin Instance = new QuaternionPlugin();
        public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion v) { return v.eulerAngles; }
        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        static float Wrap180(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }
        public override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) { t.changeValue = t.isRelative ? t.endValue - t.startValue : t.endValue; return; }
            Vector3 d = t.endValue - t.startValue;
            if (mode == RotateMode.Fast && !t.isRelative) d = new Vector3(Wrap180(d.x), Wrap180(d.y), Wrap180(d.z));
            t.changeValue = d;
        }
        public override float SpeedBasedDuration(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float u) { return t.changeValue.magnitude / u; }
        public override Quaternion Evaluate(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float e, int inc)
        {
            Vector3 delta = t.changeValue * (e + inc);
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.LocalAxisAdd: return Quaternion.Euler(t.startValue) * Quaternion.Euler(delta);
                case RotateMode.WorldAxisAdd: return Quaternion.Euler(delta) * Quaternion.Euler(t.startValue);
            }
            Vector3 v = t.startValue + delta;
            if (t.plugOptions.axisConstraint != AxisConstraint.None) v = Constrain(v, t.getter().eulerAngles, t.plugOptions.axisConstraint, false);
            return Quaternion.Euler(v);
        }
    }

    /// <summary>DORotateQuaternion: spherical interpolation between two rotations.</summary>
    internal sealed class QuaternionSlerpPlugin : TweenPlugin<Quaternion, Quaternion, NoOptions>
    {
        public static readonly QuaternionSlerpPlugin Instance = new QuaternionSlerpPlugin();
        public override Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion v) { return v; }
        public override Quaternion Add(Quaternion a, Quaternion b) { return a * b; }
        public override void SetChangeValue(TweenerCore<Quaternion, Quaternion, NoOptions> t) { t.changeValue = t.endValue; }
        public override float SpeedBasedDuration(TweenerCore<Quaternion, Quaternion, NoOptions> t, float u) { return Quaternion.Angle(t.startValue, t.endValue) / u; }
        public override Quaternion Evaluate(TweenerCore<Quaternion, Quaternion, NoOptions> t, float e, int inc)
        { return Quaternion.SlerpUnclamped(t.startValue, t.endValue, e); }
    }

    /// <summary>DOPath: moves along the path (from the current position through the waypoints) at constant speed.</summary>
    internal sealed class PathPlugin : TweenPlugin<Vector3, Path, PathOptions>
    {
        public static readonly PathPlugin Instance = new PathPlugin();
        public override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 v) { return t.endValue.Built(v, false); }
        public override Path Add(Path a, Path b) { return b.Built(a.Start, true); }
        public override void SetChangeValue(TweenerCore<Vector3, Path, PathOptions> t) { t.changeValue = t.isRelative ? t.endValue : t.startValue; }
        public override float SpeedBasedDuration(TweenerCore<Vector3, Path, PathOptions> t, float u) { return t.changeValue.length / u; }
        public override Vector3 Evaluate(TweenerCore<Vector3, Path, PathOptions> t, float e, int inc)
        { var p = t.changeValue; return p.GetPoint(e) + (p.End - p.Start) * inc; }
    }

    /// <summary>Punch and shake: offsets from the start value reached one after another at equal time steps.</summary>
    internal sealed class Vector3ArrayPlugin : TweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        public static readonly Vector3ArrayPlugin Instance = new Vector3ArrayPlugin();
        public override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 v) { return new[] { v }; }
        public override Vector3[] Add(Vector3[] a, Vector3[] b) { return b; }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t) { t.changeValue = t.endValue; }
        public override float SpeedBasedDuration(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float u)
        {
            float len = 0f; Vector3 prev = Vector3.zero;
            foreach (var k in t.endValue) { len += (k - prev).magnitude; prev = k; }
            return len / u;
        }
        public override Vector3 Evaluate(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float e, int inc)
        {
            var keys = t.endValue;
            Vector3 offset = Vector3.zero;
            if (keys.Length > 0)
            {
                float seg = Mathf.Clamp01(e) * keys.Length;
                int k = Math.Min((int)seg, keys.Length - 1);
                Vector3 from = k == 0 ? Vector3.zero : keys[k - 1];
                offset = Vector3.LerpUnclamped(from, keys[k], seg - k);
            }
            var o = t.plugOptions;
            if (o.axisConstraint == AxisConstraint.None && !o.snapping) return t.startValue[0] + offset;
            return Constrain(t.startValue[0] + offset, o.axisConstraint == AxisConstraint.None ? Vector3.zero : t.getter(), o.axisConstraint, o.snapping);
        }
    }
}
