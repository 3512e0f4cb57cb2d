// Stand-in for UnityEngine.Events.UnityEvent (Unity's serializable callback lists): runtime listeners added
// with AddListener, plus "persistent" calls (target object + method name) that a scene host may add with
// AddPersistentListener; Invoke calls persistent calls first, then runtime listeners, in order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    /// <summary>A call stored with the event, as a scene would serialize it: target, method name and an
    /// optional fixed argument (when null, the event's own arguments are passed).</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> m_Listeners = new List<Delegate>();

        [NonSerialized] object m_Owner;

        protected List<Delegate> Listeners => m_Listeners ?? (m_Listeners = new List<Delegate>());

        /// <summary>For stand-in components: Instantiate may hand a clone the same event object as its
        /// original; the first component to use an event owns it, any other gets its own copy (persistent
        /// calls copied, runtime listeners not, as in Unity).</summary>
        internal static T Owned<T>(ref T ev, object owner) where T : UnityEventBase, new()
        {
            if (ev == null) ev = new T();
            if (ev.m_Owner == null) ev.m_Owner = owner;
            else if (!ReferenceEquals(ev.m_Owner, owner))
            {
                var copy = (T)Activator.CreateInstance(ev.GetType(), true);
                foreach (var c in ev.m_PersistentCalls)
                    copy.m_PersistentCalls.Add(new PersistentCall { target = c.target, methodName = c.methodName, argument = c.argument, hasArgument = c.hasArgument, callState = c.callState });
                copy.m_Owner = owner;
                ev = copy;
            }
            return ev;
        }

        /// <summary>Host hook: what the scene's inspector wiring would hold.</summary>
        public void AddPersistentListener(Object target, string methodName)
            => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        public void AddPersistentListener(Object target, string methodName, object argument)
            => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

        protected void AddDelegate(Delegate d) { if (d != null) Listeners.Add(d); }
        protected void RemoveDelegate(Delegate d)
        {
            int i = Listeners.LastIndexOf(d);
            if (i >= 0) Listeners.RemoveAt(i);
        }

        /// <summary>Runs the persistent calls, then returns a snapshot of the runtime listeners to call.</summary>
        protected Delegate[] InvokePersistentAndSnapshot(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.callState == UnityEventCallState.Off || call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                try { InvokePersistent(call, args); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return Listeners.ToArray();
        }

        static void InvokePersistent(PersistentCall call, object[] args)
        {
            object[] use = call.hasArgument ? new[] { call.argument } : args;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = call.target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != call.methodName) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == use.Length && Matches(ps, use)) { m.Invoke(m.IsStatic ? null : call.target, use); return; }
                    if (ps.Length == 0) { m.Invoke(m.IsStatic ? null : call.target, null); return; }
                }
                // property setters (a scene can bind "set_text" style or plain property names)
                var p = t.GetProperty(call.methodName, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && use.Length == 1) { p.SetValue(call.target, use[0]); return; }
            }
            throw new MissingMethodException(call.target.GetType().Name, call.methodName);
        }

        static bool Matches(ParameterInfo[] ps, object[] args)
        {
            for (int i = 0; i < ps.Length; i++)
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void Invoke() { foreach (UnityAction d in InvokePersistentAndSnapshot(Array.Empty<object>())) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in InvokePersistentAndSnapshot(new object[] { arg0 })) d(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in InvokePersistentAndSnapshot(new object[] { arg0, arg1 })) d(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> d in InvokePersistentAndSnapshot(new object[] { arg0, arg1, arg2 })) d(arg0, arg1, arg2); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (UnityAction<T0, T1, T2, T3> d in InvokePersistentAndSnapshot(new object[] { arg0, arg1, arg2, arg3 })) d(arg0, arg1, arg2, arg3); }
    }
}
