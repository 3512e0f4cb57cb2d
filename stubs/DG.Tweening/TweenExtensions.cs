// Stand-in for DOTween's tween control and queries (DG.Tweening, a tween library): Kill/Complete/Pause/Play/
// Restart/Rewind/Goto and IsActive/IsPlaying/IsComplete/Duration/Elapsed..., plus WaitForCompletion/WaitForKill/
// WaitForElapsedLoops/WaitForRewind/WaitForStart that a coroutine can yield (CustomYieldInstruction). Safe on null.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private sealed class TweenWait : CustomYieldInstruction
        {
            private readonly Func<bool> m_KeepWaiting;
            public TweenWait(Func<bool> keepWaiting) { m_KeepWaiting = keepWaiting; }
            public override bool keepWaiting => m_KeepWaiting();
        }

        private static bool Usable(Tween t) { return t != null && t.active; }

        public static void Kill(this Tween t, bool complete = false) { t?.DoKill(complete); }
        public static void Complete(this Tween t) { if (Usable(t)) t.DoComplete(); }
        public static void Complete(this Tween t, bool withCallbacks) { if (Usable(t)) t.DoComplete(); }
        public static T Pause<T>(this T t) where T : Tween { if (Usable(t)) t.DoPause(); return t; }
        public static T Play<T>(this T t) where T : Tween { if (Usable(t)) t.DoPlay(null); return t; }
        public static void PlayForward(this Tween t) { if (Usable(t)) t.DoPlay(false); }
        public static void PlayBackwards(this Tween t) { if (Usable(t)) t.DoPlay(true); }
        public static void TogglePause(this Tween t) { if (Usable(t)) { if (t.isPlaying) t.DoPause(); else t.DoPlay(null); } }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!Usable(t)) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.DoRestart(includeDelay);
        }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (Usable(t)) t.DoRewind(includeDelay, false); }
        public static void Goto(this Tween t, float to, bool andPlay = false) { if (Usable(t)) t.DoGoto(to, andPlay); }
        public static void Flip(this Tween t) { if (Usable(t)) t.isBackwards = !t.isBackwards; }

        public static bool IsActive(this Tween t) { return Usable(t); }
        public static bool IsPlaying(this Tween t) { return Usable(t) && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return Usable(t) && t.isComplete; }
        public static bool IsBackwards(this Tween t) { return Usable(t) && t.isBackwards; }
        public static bool IsInitialized(this Tween t) { return Usable(t) && t.startupDone; }
        public static int CompletedLoops(this Tween t) { return Usable(t) ? t.completedLoops : 0; }
        public static int Loops(this Tween t) { return Usable(t) ? t.loops : 0; }
        public static float Delay(this Tween t) { return Usable(t) ? t.delay : 0f; }
        public static float ElapsedDelay(this Tween t) { return Usable(t) ? Math.Min(t.elapsedDelay, t.delay) : 0f; }
        public static float Duration(this Tween t, bool includeLoops = true)
        { return !Usable(t) ? 0f : includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops) : t.duration; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (!Usable(t)) return 0f;
            if (includeLoops) return t.fullPosition;
            return t.isComplete ? t.duration : t.fullPosition - t.completedLoops * t.duration;
        }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (!Usable(t)) return 0f;
            float d = t.Duration(includeLoops);
            return d <= 0f || float.IsInfinity(d) ? (t.isComplete ? 1f : 0f) : t.Elapsed(includeLoops) / d;
        }
        public static float ElapsedDirectionalPercentage(this Tween t)
        {
            if (!Usable(t)) return 0f;
            float p = t.ElapsedPercentage(false);
            return t.loopType == LoopType.Yoyo && (t.completedLoops & 1) == 1 && !t.isComplete ? 1f - p : p;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return Wait(t, () => t.active && !t.isComplete); }
        public static CustomYieldInstruction WaitForKill(this Tween t) { return Wait(t, () => t.active); }
        public static CustomYieldInstruction WaitForElapsedLoops(this Tween t, int elapsedLoops) { return Wait(t, () => t.active && t.completedLoops < elapsedLoops); }
        public static CustomYieldInstruction WaitForRewind(this Tween t) { return Wait(t, () => t.active && (t.playedOnce || t.fullPosition > 0f)); }
        public static CustomYieldInstruction WaitForStart(this Tween t) { return Wait(t, () => t.active && !t.playedOnce); }
        public static CustomYieldInstruction WaitForPosition(this Tween t, float position) { return Wait(t, () => t.active && t.fullPosition < position); }

        private static CustomYieldInstruction Wait(Tween t, Func<bool> keepWaiting)
        {
            if (!Usable(t)) { DOTween.Warn("waiting on a null or killed tween"); return null; }
            return new TweenWait(keepWaiting);
        }
    }
}
