// Stand-in for DOTween's Sequence (DG.Tweening, a tween library): a timeline of nested tweens and callbacks placed by
// Append/Join/Insert and InsertCallback, which it drives as its own position moves (loops, Yoyo, ease included).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item { public float time; public Tween tween; public TweenCallback callback; public bool fired; }

        private readonly List<Item> m_Items = new List<Item>();
        private float m_LastInsertTime;
        private int m_LastLoop;
        private float m_LastInner;

        internal Sequence() { easeType = Ease.Linear; }

        internal override bool Startup() { return true; }

        private bool Locked(string what)
        {
            if (!active) { DOTween.Warn(what + " on a killed Sequence is ignored"); return true; }
            if (startupDone) { DOTween.Warn(what + " on a Sequence that already started is ignored"); return true; }
            return false;
        }

        private void AddItem(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].time > item.time) i--;
            m_Items.Insert(i, item);
        }

        internal void DoInsert(float at, Tween t)
        {
            if (t == null || Locked("Insert")) return;
            if (!t.active || t.isSequenced || t == this) { DOTween.Warn("a killed or already nested tween can't be added to a Sequence"); return; }
            if (t.loops < 0) t.loops = 1; // nested tweens can't loop forever
            t.sequenceParent = this;
            TweenManager.Remove(t);
            AddItem(new Item { time = at + t.delay, tween = t });
            m_LastInsertTime = at;
            duration = Math.Max(duration, at + t.delay + t.FullDuration);
        }

        internal void DoInsertCallback(float at, TweenCallback cb)
        {
            if (cb == null || Locked("InsertCallback")) return;
            AddItem(new Item { time = at, callback = cb });
            m_LastInsertTime = at;
            duration = Math.Max(duration, at);
        }

        internal void DoAppend(Tween t) { DoInsert(duration, t); }
        internal void DoJoin(Tween t) { DoInsert(m_LastInsertTime, t); }

        private float Inner(int loop, float pos)
        {
            float q = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - pos : pos;
            if (easeType != Ease.Linear && duration > 0f) q = duration * Eased(q / duration);
            return q;
        }

        internal override void ApplyPosition(int loopIndex, float position, bool isUpdate)
        {
            float target = Inner(loopIndex, position);
            if (loopIndex > m_LastLoop)
            {
                Move(m_LastInner, Inner(m_LastLoop, duration), isUpdate);
                for (int l = m_LastLoop + 1; l <= loopIndex && active; l++)
                {
                    if (loopType != LoopType.Yoyo) ResetChildren();
                    Move(Inner(l, 0f), l < loopIndex ? Inner(l, duration) : target, isUpdate);
                }
            }
            else Move(m_LastInner, target, isUpdate);
            m_LastLoop = loopIndex;
            m_LastInner = target;
        }

        private void Move(float from, float to, bool isUpdate)
        {
            if (to >= from)
            {
                for (int i = 0; i < m_Items.Count && active; i++)
                {
                    var it = m_Items[i];
                    if (it.callback != null)
                    {
                        if (!it.fired && it.time <= to) { it.fired = true; if (isUpdate) Fire(it.callback); }
                        continue;
                    }
                    var t = it.tween;
                    if (!t.active || to < it.time) continue;
                    float local = Math.Min(to - it.time, t.FullDuration);
                    if (!t.startupDone || local != t.fullPosition || (local >= t.FullDuration && !t.isComplete)) t.Goto(local, isUpdate);
                }
            }
            else
            {
                for (int i = m_Items.Count - 1; i >= 0 && active; i--)
                {
                    var it = m_Items[i];
                    if (it.callback != null)
                    {
                        if (it.fired && it.time > to) { it.fired = false; if (isUpdate) Fire(it.callback); }
                        continue;
                    }
                    var t = it.tween;
                    if (!t.active || !t.startupDone) continue;
                    float local = Mathf.Clamp(to - it.time, 0f, t.FullDuration);
                    if (local != t.fullPosition) t.Goto(local, isUpdate);
                }
            }
        }

        /// <summary>Silently takes every nested tween back to its start, as a restarting loop does.</summary>
        private void ResetChildren()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                var it = m_Items[i];
                it.fired = false;
                var t = it.tween;
                if (t == null || !t.active || !t.startupDone) continue;
                t.ApplyPosition(0, 0f, false);
                t.fullPosition = 0f; t.completedLoops = 0; t.isComplete = false; t.playedOnce = false;
            }
        }

        internal override void OnKilled()
        {
            foreach (var it in m_Items)
                if (it.tween != null) { it.tween.active = false; it.tween.isPlaying = false; it.tween.OnKilled(); }
        }
    }
}
