// Stand-in for DOTween's static API (DG.Tweening, a tween library): defaults, Init, generic To() tweens, Sequence(),
// and operations on tweens by target or id (Kill, Pause, Play, Restart, Complete, Rewind, queries); plus DOVirtual.
using System;
using System.Collections.Generic;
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

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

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

        /// <summary>Tweens only one axis of a Vector3 (the others keep whatever value they have meanwhile).</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> ToAxis(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float endValue, float duration, AxisConstraint axisConstraint = AxisConstraint.X)
        {
            var end = axisConstraint == AxisConstraint.Y ? new Vector3(0f, endValue, 0f) : axisConstraint == AxisConstraint.Z ? new Vector3(0f, 0f, endValue) : new Vector3(endValue, 0f, 0f);
            var t = To(getter, setter, end, duration);
            t.plugOptions.axisConstraint = axisConstraint;
            return t;
        }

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
            return targetOrId != null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)
                || (targetOrId is string s && t.stringId == s) || (targetOrId is int i && t.intId == i));
        }

        private static int Each(object targetOrId, Func<Tween, bool> op)
        {
            int n = 0;
            foreach (var t in TweenManager.Live()) if ((targetOrId == null || Matches(t, targetOrId)) && op(t)) n++;
            return n;
        }

        public static int Kill(object targetOrId, bool complete = false) { return targetOrId == null ? 0 : Each(targetOrId, t => { t.DoKill(complete); return true; }); }
        public static int KillAll(bool complete = false) { return Each(null, t => { t.DoKill(complete); return true; }); }
        public static int Pause(object targetOrId) { return Each(targetOrId, t => { bool p = t.isPlaying; t.DoPause(); return p; }); }
        public static int PauseAll() { return Pause(null); }
        public static int Play(object targetOrId) { return Each(targetOrId, t => { bool p = t.isPlaying; t.DoPlay(null); return !p && t.isPlaying; }); }
        public static int PlayAll() { return Play(null); }
        public static int PlayForward(object targetOrId) { return Each(targetOrId, t => { t.DoPlay(false); return true; }); }
        public static int PlayBackwards(object targetOrId) { return Each(targetOrId, t => { t.DoPlay(true); return true; }); }
        public static int TogglePause(object targetOrId) { return Each(targetOrId, t => { if (t.isPlaying) t.DoPause(); else t.DoPlay(null); return true; }); }
        public static int Restart(object targetOrId, bool includeDelay = true) { return Each(targetOrId, t => { t.DoRestart(includeDelay); return true; }); }
        public static int RestartAll(bool includeDelay = true) { return Restart(null, includeDelay); }
        public static int Complete(object targetOrId, bool withCallbacks = false) { return Each(targetOrId, t => { bool was = t.isComplete; t.DoComplete(); return !was; }); }
        public static int CompleteAll(bool withCallbacks = false) { return Complete(null, withCallbacks); }
        public static int Rewind(object targetOrId, bool includeDelay = true) { return Each(targetOrId, t => { t.DoRewind(includeDelay, false); return true; }); }
        public static int RewindAll(bool includeDelay = true) { return Rewind(null, includeDelay); }
        public static int Goto(object targetOrId, float to, bool andPlay = false) { return Each(targetOrId, t => { t.DoGoto(to, andPlay); return true; }); }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        { return Each(targetOrId, t => !t.isComplete && (!alsoCheckIfIsPlaying || t.isPlaying)) > 0; }

        public static int TotalPlayingTweens() { return Each(null, t => t.isPlaying); }
        public static int TotalActiveTweens() { return Each(null, t => true); }

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        { var l = new List<Tween>(); foreach (var t in TweenManager.Live()) if (Equals(t.id, id) && (!playingOnly || t.isPlaying)) l.Add(t); return l.Count > 0 ? l : null; }
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        { var l = new List<Tween>(); foreach (var t in TweenManager.Live()) if (Equals(t.target, target) && (!playingOnly || t.isPlaying)) l.Add(t); return l.Count > 0 ? l : null; }
        public static List<Tween> PlayingTweens() { var l = new List<Tween>(); foreach (var t in TweenManager.Live()) if (t.isPlaying) l.Add(t); return l.Count > 0 ? l : null; }
        public static List<Tween> PausedTweens() { var l = new List<Tween>(); foreach (var t in TweenManager.Live()) if (!t.isPlaying) l.Add(t); return l.Count > 0 ? l : null; }

        /// <summary>Kills every tween without callbacks and restores the defaults.</summary>
        public static void Clear(bool destroy = false)
        {
            TweenManager.Clear();
            timeScale = 1f; defaultAutoKill = true; defaultTimeScaleIndependent = false; defaultEaseType = Ease.OutQuad;
            defaultEaseOvershootOrAmplitude = 1.70158f; defaultEasePeriod = 0f; defaultLoopType = LoopType.Restart;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Tweens a virtual float from one value to another, reporting each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        { return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage); }

        /// <summary>Calls back after a delay (ignoring Time.timeScale when ignoreTimeScale).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.DoAppendInterval(delay);
            s.onStepComplete = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }
}
