// Stand-in helper for Unity's animation-event delivery: calls an AnimationEvent's function by name on every
// MonoBehaviour of a GameObject, like SendMessage, passing nothing, the event, or its string/float/int/Object value.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class AnimationEventDispatcher
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Candidates(Type t, string name)
        {
            MethodInfo[] found;
            if (s_Cache.TryGetValue((t, name), out found)) return found;
            var list = new List<MethodInfo>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var m in k.GetMethods(Flags | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            found = list.ToArray();
            s_Cache[(t, name)] = found;
            return found;
        }

        static bool TryArg(ParameterInfo p, AnimationEvent e, out object arg)
        {
            Type pt = p.ParameterType;
            arg = null;
            if (pt == typeof(AnimationEvent)) { arg = e; return true; }
            if (pt == typeof(string)) { arg = e.stringParameter; return true; }
            if (pt == typeof(float)) { arg = e.floatParameter; return true; }
            if (pt == typeof(int)) { arg = e.intParameter; return true; }
            if (pt.IsEnum) { arg = Enum.ToObject(pt, e.intParameter); return true; }
            if (typeof(Object).IsAssignableFrom(pt) || pt == typeof(object))
            {
                if (e.objectReferenceParameter == null || pt.IsInstanceOfType(e.objectReferenceParameter)) { arg = e.objectReferenceParameter; return true; }
                return false;
            }
            return false;
        }

        /// <summary>Delivers the event to every MonoBehaviour on the object. Returns false when nothing received it.</summary>
        public static bool Fire(GameObject go, AnimationEvent evt)
        {
            if (go == null || evt == null || string.IsNullOrEmpty(evt.functionName)) return false;
            bool received = false;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                foreach (var m in Candidates(mb.GetType(), evt.functionName))
                {
                    var ps = m.GetParameters();
                    object[] args;
                    if (ps.Length == 0) args = null;
                    else { object a; if (!TryArg(ps[0], evt, out a)) continue; args = new[] { a }; }
                    received = true;
                    try { m.Invoke(mb, args); }
                    catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
                    break;
                }
            }
            if (!received && evt.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + evt.functionName + "' on object '" + go.name + "' has no receiver!");
            return received;
        }

        /// <summary>
        /// Fires the clip's events whose time lies between two clip times (seconds since the state started, unwrapped):
        /// forward (from, to] or backward [to, from). Looping clips repeat their events each cycle.
        /// </summary>
        public static void FireBetween(GameObject go, AnimationClip clip, float from, float to, bool loop, Action<AnimationEvent> prepare, Func<bool> stillValid)
        {
            if (clip == null || from == to) return;
            var list = clip.EventList;
            if (list.Count == 0) return;
            float len = clip.length;
            var due = new List<(float at, AnimationEvent e)>();
            bool forward = to > from;
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            if (loop && len > 0f)
            {
                long k0 = (long)Math.Floor(lo / len), k1 = (long)Math.Floor(hi / len);
                if (k1 - k0 > 1000) k0 = k1 - 1000;
                for (long k = k0; k <= k1; k++)
                    foreach (var e in list) Add(due, k * len + e.time, e, lo, hi, forward);
            }
            else
            {
                foreach (var e in list) Add(due, e.time, e, lo, hi, forward);
            }
            if (due.Count == 0) return;
            due.Sort((a, b) => forward ? a.at.CompareTo(b.at) : b.at.CompareTo(a.at));
            foreach (var d in due)
            {
                if (stillValid != null && !stillValid()) return;
                var copy = d.e.CloneForDelivery();
                prepare?.Invoke(copy);
                Fire(go, copy);
            }
        }

        static void Add(List<(float, AnimationEvent)> due, float at, AnimationEvent e, float lo, float hi, bool forward)
        {
            if (forward ? (at > lo && at <= hi) : (at >= lo && at < hi)) due.Add((at, e));
        }
    }
}
