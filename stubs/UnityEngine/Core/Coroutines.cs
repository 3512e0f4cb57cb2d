// Stand-in for Unity's coroutine scheduler and yield instructions (Unity engine): null, WaitForSeconds (scaled),
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, CustomYieldInstruction,
// nested IEnumerator and Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_ReadyFrame;
        internal bool m_Done;
        internal Coroutines.Phase m_Phase;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_Until;
        public float waitTime { get; set; }
        /// <summary>
        /// The end time is fixed here at construction, so setting waitTime later or calling Reset
        /// changes nothing; Unity starts counting on the first keepWaiting check and restarts after
        /// Reset, so one instance can be reused.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until - 1e-5f; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Progress is a fixed value here, 0.5 while loading or 0.9 while scene activation is held
        /// back, rather than Unity's measured loading progress.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : (allowSceneActivation ? 0.5f : 0.9f); } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// A handler added after Complete never runs here; Unity invokes it at once when the
        /// operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { m_IsDone = true; completed?.Invoke(this); }
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, FixedUpdate, EndOfFrame }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Clear() { s_Running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner != null ? owner.name : "?") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == (object)owner) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Running.ToArray()) if (co.m_Owner == (object)owner && co.m_Root == routine) Finish(co);
        }

        /// <summary>
        /// Matches by the root enumerator's type name, so it can also stop routines started from an
        /// IEnumerator; Unity's string overload stops only coroutines that were started by name.
        /// </summary>
        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (var co in s_Running.ToArray())
                if (co.m_Owner == (object)owner && co.m_Root.GetType().Name.Contains("<" + method + ">")) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_Running.ToArray()) if (co.m_Owner == (object)owner) Finish(co);
        }

        private static void Finish(Coroutine co) { co.m_Done = true; s_Running.Remove(co); }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_Phase = Phase.Update;
                co.m_ReadyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                else if (y is WaitForFixedUpdate) co.m_Phase = Phase.FixedUpdate;
                else if (y is WaitForEndOfFrame) { co.m_Phase = Phase.EndOfFrame; co.m_ReadyFrame = Time.frameCount; }
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= co.m_ResumeAt - 1e-5f && Time.frameCount >= co.m_ReadyFrame;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                case WaitForFixedUpdate _: return true;
                case WaitForEndOfFrame _: return Time.frameCount >= co.m_ReadyFrame;
                default: return Time.frameCount >= co.m_ReadyFrame;
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_Phase != phase) continue;
                if (Object.IsNull(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }
    }
}
