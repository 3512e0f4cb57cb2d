// Stand-in for SKSignals' signal types (a named-signal bus): a signal with a fixed list of argument types (none to
// four) holding its subscribers; the manager checks types before calling them.
using System;
using System.Collections.Generic;

namespace SKSignals
{
    public abstract class SKSignalBase
    {
        private readonly List<Delegate> m_Handlers = new List<Delegate>();

        public string Name { get; internal set; }
        public abstract Type[] ArgumentTypes { get; }

        internal void Subscribe(Delegate handler) { m_Handlers.Add(handler); }

        internal bool Unsubscribe(Delegate handler)
        {
            int i = m_Handlers.LastIndexOf(handler);
            if (i < 0) return false;
            m_Handlers.RemoveAt(i);
            return true;
        }

        /// <summary>The subscribers as they are when an emit starts (a handler may (un)subscribe others meanwhile).</summary>
        protected Delegate[] Snapshot() { return m_Handlers.ToArray(); }

        /// <summary>Calls every subscriber with arguments already checked against ArgumentTypes.</summary>
        internal abstract void Invoke(object[] args);
    }

    public class SKSignal : SKSignalBase
    {
        public override Type[] ArgumentTypes => Type.EmptyTypes;
        internal override void Invoke(object[] a) { foreach (Action h in Snapshot()) h(); }
    }

    public class SKSignal<T1> : SKSignalBase
    {
        public override Type[] ArgumentTypes => new[] { typeof(T1) };
        internal override void Invoke(object[] a) { foreach (Action<T1> h in Snapshot()) h((T1)a[0]); }
    }

    public class SKSignal<T1, T2> : SKSignalBase
    {
        public override Type[] ArgumentTypes => new[] { typeof(T1), typeof(T2) };
        internal override void Invoke(object[] a) { foreach (Action<T1, T2> h in Snapshot()) h((T1)a[0], (T2)a[1]); }
    }

    public class SKSignal<T1, T2, T3> : SKSignalBase
    {
        public override Type[] ArgumentTypes => new[] { typeof(T1), typeof(T2), typeof(T3) };
        internal override void Invoke(object[] a) { foreach (Action<T1, T2, T3> h in Snapshot()) h((T1)a[0], (T2)a[1], (T3)a[2]); }
    }

    public class SKSignal<T1, T2, T3, T4> : SKSignalBase
    {
        public override Type[] ArgumentTypes => new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) };
        internal override void Invoke(object[] a) { foreach (Action<T1, T2, T3, T4> h in Snapshot()) h((T1)a[0], (T2)a[1], (T3)a[2], (T4)a[3]); }
    }
}
