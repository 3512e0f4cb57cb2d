// Stand-in for ControllerShim (the menu framework that opens the game's UI screens and routes
// controller buttons to them): keeps a stack of open screens, calls a screen's scripts' OnShow(parameter)
// when shown and OnClose() when closed, and delivers button presses to the top screen's
// OnUIButtonPressed(buttonType, parameter) (a pop-up without one does not take them).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ControllerShim
{
    public static class UIManager
    {
        static readonly List<GameObject> open = new List<GameObject>();

        /// <summary>The top open screen, or null.</summary>
        public static GameObject Current
        {
            get
            {
                open.RemoveAll(s => s == null);
                return open.Count > 0 ? open[open.Count - 1] : null;
            }
        }

        /// <summary>Activates the screen, puts it on top and calls OnShow(parameter) on its scripts.</summary>
        public static void Show(GameObject screen, object parameter = null)
        {
            if (screen == null) throw new System.ArgumentNullException(nameof(screen));
            open.Remove(screen);
            open.Add(screen);
            screen.SetActive(true);
            Call(screen, "OnShow", parameter);
        }

        /// <summary>Shows the loaded screen object of that name (active or not), as screens are opened by
        /// name. False when the scene holds no such screen.</summary>
        public static bool Show(string screenName, object parameter = null)
        {
            var screen = System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<GameObject>(true), g => g.name == screenName);
            if (screen == null) return false;
            Show(screen, parameter);
            return true;
        }

        /// <summary>Calls OnClose() on the screen's scripts, deactivates it and removes it from the
        /// stack. Without an argument the top screen closes. False when nothing was open.</summary>
        public static bool Close(GameObject screen = null)
        {
            screen = screen != null ? screen : Current;
            if (screen == null || !open.Remove(screen)) return false;
            Call(screen, "OnClose");
            screen.SetActive(false);
            return true;
        }

        /// <summary>Sends a button press to the top screen that takes buttons (a pop-up whose scripts have no
        /// OnUIButtonPressed lies over the screens without taking them). False when no open screen handles it.</summary>
        public static bool PressButton(string buttonType, object parameter = null)
        {
            open.RemoveAll(s => s == null);
            for (int i = open.Count - 1; i >= 0; i--)
                if (Call(open[i], "OnUIButtonPressed", buttonType, parameter)) return true;
            return false;
        }

        /// <summary>Calls every method of that name (any visibility) on the object's scripts whose
        /// parameters accept the arguments, filling missing optional ones with their defaults.</summary>
        static bool Call(GameObject screen, string name, params object[] args)
        {
            bool called = false;
            foreach (var script in screen.GetComponents<MonoBehaviour>())
            {
                for (var type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    var method = Find(type, name, args, out object[] callArgs);
                    if (method == null) continue;
                    try { method.Invoke(script, callArgs); }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    called = true;
                    break;
                }
            }
            return called;
        }

        static MethodInfo Find(System.Type type, string name, object[] args, out object[] callArgs)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var method in type.GetMethods(flags))
            {
                if (method.Name != name) continue;
                var ps = method.GetParameters();
                var values = new object[ps.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    if (i < args.Length)
                    {
                        ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                        values[i] = args[i];
                    }
                    else if (ps[i].HasDefaultValue) values[i] = ps[i].DefaultValue;
                    else ok = false;
                }
                // Extra arguments are dropped only when they are null (e.g. OnClose() given no parameter).
                for (int i = ps.Length; i < args.Length && ok; i++) ok = args[i] == null;
                if (ok) { callArgs = values; return method; }
            }
            callArgs = null;
            return null;
        }
    }
}
