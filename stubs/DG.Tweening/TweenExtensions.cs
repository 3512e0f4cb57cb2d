// Stand-in for DOTween's tween control and queries (DG.Tweening, a tween library): Kill/Pause/Play, IsActive/IsPlaying/Duration,
// plus WaitForCompletion that a coroutine can yield (CustomYieldInstruction). Safe on null.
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
        public static T Pause<T>(this T t) where T : Tween { if (Usable(t)) t.DoPause(); return t; }
        public static T Play<T>(this T t) where T : Tween { if (Usable(t)) t.DoPlay(null); return t; }

        public static bool IsActive(this Tween t) { return Usable(t); }
        public static bool IsPlaying(this Tween t) { return Usable(t) && t.isPlaying; }
        public static float Duration(this Tween t, bool includeLoops = true)
        { return !Usable(t) ? 0f : includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops) : t.duration; }

        /// <summary>
        /// This stub returns a CustomYieldInstruction that the coroutine polls each frame, unlike
        /// DOTween, which returns a YieldInstruction from a coroutine it starts itself.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return Wait(t, () => t.active && !t.isComplete); }

        private static CustomYieldInstruction Wait(Tween t, Func<bool> keepWaiting)
        {
            if (!Usable(t)) { DOTween.Warn("waiting on a null or killed tween"); return null; }
            return new TweenWait(keepWaiting);
        }
    }
}
