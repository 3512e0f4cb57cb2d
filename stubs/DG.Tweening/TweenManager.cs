// Stand-in for DOTween's tween manager (DG.Tweening, a tween library): keeps the live root tweens and advances them
// each frame from EngineLoop.OnUpdate by Time.deltaTime (or unscaledDeltaTime for independent tweens), killing
// those whose target object was destroyed (safe mode).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static int s_LastFrame = -1;

        internal static IEnumerable<Tween> Live()
        {
            foreach (var t in s_Tweens.ToArray()) if (t.active) yield return t;
        }

        internal static void Add(Tween t)
        {
            // The engine clock going back means a fresh start (EngineLoop.Reset cleared the hooks): drop old tweens.
            if (Time.frameCount < s_LastFrame) { foreach (var old in s_Tweens) old.active = false; s_Tweens.Clear(); }
            s_LastFrame = Time.frameCount;
            EngineLoop.OnUpdate -= Update;
            EngineLoop.OnUpdate += Update;
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        private static void Update()
        {
            int frame = Time.frameCount;
            s_LastFrame = frame;
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (t.TargetDestroyed) { t.DoKill(); continue; }
                if (!t.isPlaying) continue;
                float d = t.createdFrame == frame ? 0f : (t.isIndependentUpdate ? udt : dt) * DOTween.timeScale * t.timeScale;
                t.Advance(d);
            }
        }
    }
}
