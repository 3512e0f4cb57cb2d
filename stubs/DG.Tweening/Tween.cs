// Stand-in for DOTween's Tween/Tweener classes (DG.Tweening, a tween library): the timeline every tween shares —
// delay, duration, loops (Restart/Yoyo/Incremental, -1 infinite), play/pause, callbacks (OnStart, OnPause, OnUpdate,
// OnComplete) and safe-mode killing when the target object is destroyed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public object target;
        public TweenCallback onStart, onPause, onUpdate, onComplete;

        internal float delay, duration, fullPosition, elapsedDelay;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude, easePeriod = DOTween.defaultEasePeriod;
        internal AnimationCurve easeCurve;
        internal bool isRelative, isSpeedBased, autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal bool active = true, isPlaying = true, isComplete, startupDone, playedOnce, delayComplete;
        internal Sequence sequenceParent;
        internal int createdFrame;

        internal Tween()
        {
            createdFrame = Time.frameCount;
            TweenManager.Add(this);
        }

        internal bool isSequenced => sequenceParent != null;
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        /// <summary>Prepares values on first reach (start values, speed-based duration). False: the tween can't run.</summary>
        internal abstract bool Startup();

        /// <summary>Puts the animated value (or the nested timeline) at a position inside one loop.</summary>
        internal abstract void ApplyPosition(int loopIndex, float position, bool isUpdate);

        internal float Eased(float t)
        {
            var curve = easeType == Ease.INTERNAL_Custom ? easeCurve : null;
            if (curve != null && curve.length > 0) t *= curve[curve.length - 1].time;
            return EaseManager.Evaluate(easeType, t, easeOvershootOrAmplitude, easePeriod, curve);
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Moves the tween's timeline to a position (0 .. loops x duration), firing callbacks. isUpdate: a
        /// regular time step (OnStart/OnPlay may fire) rather than a manual Goto.</summary>
        internal void Goto(float to, bool isUpdate)
        {
            if (!active) return;
            if (!startupDone)
            {
                if (!Startup()) { if (!isSequenced) DoKill(); return; }
                startupDone = true;
            }
            if (isUpdate && !playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            if (loops == 0) loops = 1;
            if (duration <= 0f && loops < 0) loops = 1;
            float total = FullDuration;
            if (to < 0f) to = 0f;
            if (to > total || (loops >= 0 && to >= total - 1e-5f)) to = total; // float steps summing to the duration
            bool wasComplete = isComplete;
            bool nowComplete = loops >= 0 && to >= total;
            int loopIndex; float pos;
            if (nowComplete) { completedLoops = loops; loopIndex = loops - 1; pos = duration; }
            else
            {
                completedLoops = duration > 0f ? (int)(to / duration) : 0;
                loopIndex = completedLoops;
                pos = to - completedLoops * duration;
            }
            fullPosition = to;
            isComplete = nowComplete;
            ApplyPosition(loopIndex, pos, isUpdate);
            if (!active) return;
            Fire(onUpdate);
            if (nowComplete && !wasComplete && active) Fire(onComplete);
        }

        /// <summary>One engine frame for a root tween (called by the manager).</summary>
        internal void Advance(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            Goto(isBackwards ? fullPosition - dt : fullPosition + dt, true);
            if (!active) return;
            if (!isBackwards && isComplete)
            {
                if (autoKill) DoKill();
                else isPlaying = false;
            }
            else if (isBackwards && fullPosition <= 0f) isPlaying = false;
        }

        internal void DoPlay(bool? backwards)
        {
            if (!active) return;
            if (backwards.HasValue) isBackwards = backwards.Value;
            if (isPlaying) return;
            if (!isBackwards && isComplete) return;
            if (isBackwards && fullPosition <= 0f) return;
            isPlaying = true;
        }

        internal void DoPause()
        {
            if (!active || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }

        internal void DoComplete()
        {
            if (!active || loops < 0) return;
            isBackwards = false;
            delayComplete = true;
            Goto(FullDuration, false);
            if (!active) return;
            isPlaying = false;
            if (autoKill) DoKill();
        }

        /// <summary>Kills the tween; a killed tween never runs again.</summary>
        internal void DoKill(bool complete = false)
        {
            if (!active) return;
            if (complete) DoComplete();
            if (!active) return;
            active = false;
            isPlaying = false;
            OnKilled();
            TweenManager.Remove(this);
        }

        internal virtual void OnKilled() { }
    }

    /// <summary>A tween that animates one value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() { easeType = DOTween.defaultEaseType; }
    }
}
