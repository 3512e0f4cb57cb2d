// Stand-in for DOTween's chained settings (DG.Tweening, a tween library): SetId/SetEase/SetLoops/SetDelay/SetRelative/
// SetSpeedBased, the On* callbacks and Sequence building, each returning the tween as the real fluent API does.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
            t.easePeriod = DOTween.defaultEasePeriod;
            if (ease >= Ease.Flash && ease <= Ease.InOutFlash) t.easeOvershootOrAmplitude = (int)t.easeOvershootOrAmplitude;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        { if (t == null || !t.active) return t; t.easeType = ease; t.easeOvershootOrAmplitude = overshoot; t.easePeriod = DOTween.defaultEasePeriod; return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        { if (t == null || !t.active) return t; t.easeType = ease; t.easeOvershootOrAmplitude = amplitude; t.easePeriod = period; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        { if (t == null || !t.active) return t; t.easeType = Ease.INTERNAL_Custom; t.easeCurve = animCurve; return t; }

        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null && t.active) t.id = id; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || !t.active || t.startupDone || t.isSequenced) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        { if (t == null || !t.active || t.startupDone || t.isSequenced) return t; t.SetLoops(loops); t.loopType = loopType; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active || t.startupDone || t.isSequenced) return t;
            t.delay = delay; t.elapsedDelay = 0f; t.delayComplete = delay <= 0f;
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { return t.SetRelative(true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        { if (t != null && t.active && !t.startupDone) t.isRelative = isRelative; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { return t.SetSpeedBased(true); }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        { if (t != null && t.active && !t.startupDone && !(t is Sequence)) t.isSpeedBased = isSpeedBased; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStart = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onPause = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }

        // ---- Sequence building ----
        public static Sequence Append(this Sequence s, Tween t) { s?.DoAppend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s?.DoJoin(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s?.DoInsert(atPosition, t); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s?.DoInsertCallback(atPosition, callback); return s; }
    }
}
