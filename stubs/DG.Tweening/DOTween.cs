// Stand-in for DOTween's static API (DG.Tweening, a tween library): defaults, Init, generic To() tweens, Sequence(),
// and Complete/Kill/Pause/Play of the tweens with a given target or id.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit { IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity); }

    public static class DOTween
    {
        public static bool useSafeMode = true;
        public static float timeScale = 1f;
        public static bool defaultAutoKill = true;
        public static bool defaultRecyclable;
        public static bool defaultTimeScaleIndependent;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        /// <summary>
        /// Both capacities are ignored and the same object is returned, unlike DOTween, whose
        /// SetCapacity sets how many tweeners and sequences it keeps room for.
        /// </summary>
        private sealed class InitResult : IDOTweenInit { public IDOTweenInit SetCapacity(int a, int b) { return this; } }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            return new InitResult();
        }

        /// <summary>Warnings about misuse and safe-mode kills, shown unless logBehaviour is ErrorsOnly (the default).</summary>
        internal static void Warn(string message) { if (logBehaviour != LogBehaviour.ErrorsOnly) Debug.LogWarning("DOTween: " + message); }

        // ---- generic tweens ----
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return new TweenerCore<float, float, FloatOptions>(FloatPlugin.Instance, getter, setter, endValue, duration); }
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        { return new TweenerCore<int, int, NoOptions>(IntPlugin.Instance, getter, setter, endValue, duration); }
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return new TweenerCore<Vector2, Vector2, VectorOptions>(Vector2Plugin.Instance, getter, setter, endValue, duration); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return new TweenerCore<Vector3, Vector3, VectorOptions>(Vector3Plugin.Instance, getter, setter, endValue, duration); }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return new TweenerCore<Color, Color, ColorOptions>(ColorPlugin.Instance, getter, setter, endValue, duration); }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        { return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(QuaternionPlugin.Instance, getter, setter, endValue, duration); }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var t = To(getter, setter, new Color(0f, 0f, 0f, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static Sequence Sequence() { return new Sequence(); }

        // ---- operations by target or id ----
        private static bool Matches(Tween t, object targetOrId)
        {
            return targetOrId != null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
        }

        private static int Each(object targetOrId, Func<Tween, bool> op)
        {
            int n = 0;
            foreach (var t in TweenManager.Live()) if ((targetOrId == null || Matches(t, targetOrId)) && op(t)) n++;
            return n;
        }

        /// <summary>
        /// This stub takes no withCallbacks argument and returns nothing, unlike DOTween, which
        /// returns how many tweens it completed.
        /// </summary>
        public static void Complete(object targetOrId) { Each(targetOrId, t => { t.DoComplete(); return true; }); }
        public static int Kill(object targetOrId, bool complete = false) { return targetOrId == null ? 0 : Each(targetOrId, t => { t.DoKill(complete); return true; }); }
        public static int Pause(object targetOrId) { return Each(targetOrId, t => { bool p = t.isPlaying; t.DoPause(); return p; }); }
        public static int Play(object targetOrId) { return Each(targetOrId, t => { bool p = t.isPlaying; t.DoPlay(null); return !p && t.isPlaying; }); }
    }
}
