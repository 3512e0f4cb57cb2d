// Stand-in for SKSignals' manager (a named-signal bus): signals registered by name with their argument types;
// subscribe/unsubscribe handlers and emit with 0-4 arguments, at once or after a delay pumped by GameUpdate.
// An unknown name, or handler/argument types that don't fit the signal, is logged as an error and nothing is called.
using System;
using System.Collections.Generic;
using System.Linq;
using SKGeneric;
using UnityEngine;

namespace SKSignals
{
    public class SKSignalManager
    {
        private readonly Dictionary<string, SKSignalBase> m_Signals = new Dictionary<string, SKSignalBase>();
        private readonly SKTimerQueue<KeyValuePair<SKSignalBase, object[]>> m_Delayed = new SKTimerQueue<KeyValuePair<SKSignalBase, object[]>>();

        public SKSignalManager() { }

        // ---- registration ----
        public bool AddSignal(string name, SKSignal signal) { return Register(name, signal); }
        public bool AddSignal<T1>(string name, SKSignal<T1> signal) { return Register(name, signal); }
        public bool AddSignal<T1, T2>(string name, SKSignal<T1, T2> signal) { return Register(name, signal); }
        public bool AddSignal<T1, T2, T3>(string name, SKSignal<T1, T2, T3> signal) { return Register(name, signal); }
        public bool AddSignal<T1, T2, T3, T4>(string name, SKSignal<T1, T2, T3, T4> signal) { return Register(name, signal); }

        /// <summary>Registers a signal under a name; a later registration of the same name replaces the earlier one.</summary>
        private bool Register(string name, SKSignalBase signal)
        {
            if (string.IsNullOrEmpty(name) || signal == null) { Error("AddSignal needs a name and a signal"); return false; }
            signal.Name = name;
            m_Signals[name] = signal;
            return true;
        }

        // ---- subscribing ----
        public void SubscribeToSignal(string name, Action callback) { Subscribe(name, callback, Type.EmptyTypes); }
        public void SubscribeToSignal<T1>(string name, Action<T1> callback) { Subscribe(name, callback, new[] { typeof(T1) }); }
        public void SubscribeToSignal<T1, T2>(string name, Action<T1, T2> callback) { Subscribe(name, callback, new[] { typeof(T1), typeof(T2) }); }
        public void SubscribeToSignal<T1, T2, T3>(string name, Action<T1, T2, T3> callback) { Subscribe(name, callback, new[] { typeof(T1), typeof(T2), typeof(T3) }); }
        public void SubscribeToSignal<T1, T2, T3, T4>(string name, Action<T1, T2, T3, T4> callback) { Subscribe(name, callback, new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }); }

        public void UnsubscribeToSignal(string name, Action callback) { Unsubscribe(name, callback, Type.EmptyTypes); }
        public void UnsubscribeToSignal<T1>(string name, Action<T1> callback) { Unsubscribe(name, callback, new[] { typeof(T1) }); }
        public void UnsubscribeToSignal<T1, T2>(string name, Action<T1, T2> callback) { Unsubscribe(name, callback, new[] { typeof(T1), typeof(T2) }); }
        public void UnsubscribeToSignal<T1, T2, T3>(string name, Action<T1, T2, T3> callback) { Unsubscribe(name, callback, new[] { typeof(T1), typeof(T2), typeof(T3) }); }
        public void UnsubscribeToSignal<T1, T2, T3, T4>(string name, Action<T1, T2, T3, T4> callback) { Unsubscribe(name, callback, new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }); }

        private void Subscribe(string name, Delegate callback, Type[] handlerTypes)
        {
            var signal = Find(name, "SubscribeToSignal");
            if (signal == null) return;
            if (callback == null) { Error("SubscribeToSignal('" + name + "') was given a null handler"); return; }
            if (!HandlerFits(signal.ArgumentTypes, handlerTypes))
            {
                Error("SubscribeToSignal('" + name + "'): the signal carries (" + Names(signal.ArgumentTypes) + ") but the handler takes (" + Names(handlerTypes) + ")");
                return;
            }
            signal.Subscribe(callback);
        }

        private void Unsubscribe(string name, Delegate callback, Type[] handlerTypes)
        {
            var signal = Find(name, "UnsubscribeToSignal");
            if (signal == null || callback == null) return;
            if (!HandlerFits(signal.ArgumentTypes, handlerTypes))
            {
                Error("UnsubscribeToSignal('" + name + "'): the signal carries (" + Names(signal.ArgumentTypes) + ") but the handler takes (" + Names(handlerTypes) + ")");
                return;
            }
            signal.Unsubscribe(callback);
        }

        // ---- emitting ----
        public void EmitSignal(string name) { Emit(name, new object[0], 0f, false); }
        public void EmitSignal<T1>(string name, T1 a) { Emit(name, new object[] { a }, 0f, false); }
        public void EmitSignal<T1, T2>(string name, T1 a, T2 b) { Emit(name, new object[] { a, b }, 0f, false); }
        public void EmitSignal<T1, T2, T3>(string name, T1 a, T2 b, T3 c) { Emit(name, new object[] { a, b, c }, 0f, false); }
        public void EmitSignal<T1, T2, T3, T4>(string name, T1 a, T2 b, T3 c, T4 d) { Emit(name, new object[] { a, b, c, d }, 0f, false); }

        /// <summary>Emits once delay seconds have been pumped through GameUpdate.</summary>
        public void EmitSignalDelayed(string name, float delay) { Emit(name, new object[0], delay, true); }
        public void EmitSignalDelayed<T1>(string name, float delay, T1 a) { Emit(name, new object[] { a }, delay, true); }
        public void EmitSignalDelayed<T1, T2>(string name, float delay, T1 a, T2 b) { Emit(name, new object[] { a, b }, delay, true); }
        public void EmitSignalDelayed<T1, T2, T3>(string name, float delay, T1 a, T2 b, T3 c) { Emit(name, new object[] { a, b, c }, delay, true); }
        public void EmitSignalDelayed<T1, T2, T3, T4>(string name, float delay, T1 a, T2 b, T3 c, T4 d) { Emit(name, new object[] { a, b, c, d }, delay, true); }

        /// <summary>Advances the delayed emits by deltaTime and sends those now due, in order.</summary>
        public void GameUpdate(float deltaTime)
        {
            foreach (var due in m_Delayed.Advance(deltaTime)) due.Key.Invoke(due.Value);
        }

        private void Emit(string name, object[] args, float delay, bool delayed)
        {
            var signal = Find(name, delayed ? "EmitSignalDelayed" : "EmitSignal");
            if (signal == null) return;
            var types = signal.ArgumentTypes;
            bool fits = types.Length == args.Length;
            for (int i = 0; fits && i < args.Length; i++)
                fits = args[i] == null ? !types[i].IsValueType || Nullable.GetUnderlyingType(types[i]) != null : types[i].IsInstanceOfType(args[i]);
            if (!fits)
            {
                Error("EmitSignal('" + name + "'): the signal carries (" + Names(types) + ") but was sent (" +
                      string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ")");
                return;
            }
            if (delayed) m_Delayed.Add(new KeyValuePair<SKSignalBase, object[]>(signal, args), delay);
            else signal.Invoke(args);
        }

        // ---- helpers ----
        private SKSignalBase Find(string name, string what)
        {
            if (name != null && m_Signals.TryGetValue(name, out var s)) return s;
            Error(what + ": no signal named '" + name + "' is registered");
            return null;
        }

        private static bool HandlerFits(Type[] signalTypes, Type[] handlerTypes)
        {
            if (signalTypes.Length != handlerTypes.Length) return false;
            for (int i = 0; i < signalTypes.Length; i++)
            {
                if (handlerTypes[i] == signalTypes[i]) continue;
                if (signalTypes[i].IsValueType || !handlerTypes[i].IsAssignableFrom(signalTypes[i])) return false;
            }
            return true;
        }

        private static string Names(Type[] types) { return string.Join(", ", types.Select(t => t.Name)); }

        private void Error(string message) { Debug.LogError(GetType().Name + " (SKSignals): " + message); }
    }
}
