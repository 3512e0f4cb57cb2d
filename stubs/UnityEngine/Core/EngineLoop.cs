// Stand-in for Unity's player loop (Unity engine): the frame loop that a host drives. It keeps the live objects,
// runs Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnGUI/OnDisable/OnDestroy in Unity's order, pumps coroutines,
// Invoke, physics and hooks, performs deferred destroys and scene loads, and prints what a player sees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static event Action OnFixedUpdate;
        public static event Action OnUpdate;
        public static event Action OnLateUpdate;

        /// <summary>Where printed lines go (a test may point it at a StringWriter).</summary>
        public static TextWriter Output = Console.Out;
        public const int FramesPerSecond = 60;
        public static bool QuitRequested { get; internal set; }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static int s_Building;
        private static readonly List<GameObject> s_BuiltObjects = new List<GameObject>();

        private class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        public static void Print(string line)
        {
            Output.WriteLine("[" + Time.unscaledTime.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(7) + "] " + line);
        }

        /// <summary>Prints a text component's new text, if a player can see it: not while a scene is being
        /// built, and only on an active object (a hidden text shows when its object is switched on).</summary>
        public static void PrintText(Component c, string text)
        {
            if (s_Building > 0 || c == null || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
            Print("text " + c.gameObject.name + ": " + (text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        }

        /// <summary>Clears every object, queue, scene and clock: a fresh start (used between tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            Coroutines.Clear();
            s_Building = 0;
            s_BuiltObjects.Clear();
            s_GUIShown.Clear();
            QuitRequested = false;
            OnFixedUpdate = null; OnUpdate = null; OnLateUpdate = null;
            Time.Reset();
            Input.ResetAll();
            PhysicsWorld.ResetSettings();
            PlayerPrefs.Forget();
            SceneManager.ResetAll();
        }

        // ---- registry ----
        internal static void RegisterObject(GameObject go)
        {
            s_Objects.Add(go);
            go.m_Scene = SceneManager.SceneForNewObjects();
            if (s_Building > 0) s_BuiltObjects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset && !IsInAsset(g)); }

        private static bool IsInAsset(GameObject g) { return g.transform.root.gameObject.m_IsAsset; }

        internal static IEnumerable<GameObject> AllObjects() { return s_Objects; }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return LiveObjects().Where(g => includeInactive || g.activeInHierarchy).Cast<Object>().ToList();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return ScriptableObject.s_Live.Where(s => !s.m_Destroyed && type.IsInstanceOfType(s)).Cast<Object>().ToList();
            return LiveObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.m_Components.ToArray())
                .Where(c => !c.m_Destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
                .Cast<Object>().ToList();
        }

        /// <summary>Marks a GameObject as a prefab asset: it stays out of the scene (no Awake, no Update, not found)
        /// and Instantiate makes live copies of it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            bool was = go.activeInHierarchy;
            go.m_IsAsset = true;
            if (was) HierarchyActivityChanged(go, true);
            return go;
        }

        // ---- scene building: objects made while building wake together at the end, as a loaded scene does ----
        public static void BeginBuild() { s_Building++; }

        public static void EndBuild()
        {
            if (--s_Building > 0) return;
            var built = s_BuiltObjects.ToArray();
            s_BuiltObjects.Clear();
            foreach (var go in built) if (go.transform.parent == null && !go.m_Destroyed) Activate(go);
        }

        internal static bool Building { get { return s_Building > 0; } }

        // ---- components and lifecycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null && !t.IsAbstract) AddComponent(go, t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                var old = go.m_Transform;
                var nt = (Transform)CreateRaw(type);
                nt.m_GameObject = go;
                nt.CopyLocalFrom(old);
                nt.m_Parent = old.m_Parent;
                if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
                foreach (var c in old.m_Children) { c.m_Parent = nt; nt.m_Children.Add(c); }
                go.m_Components[go.m_Components.IndexOf(old)] = nt;
                go.m_Transform = nt;
                return nt;
            }
            var comp = (Component)CreateRaw(type);
            comp.m_GameObject = go;
            go.m_Components.Add(comp);
            if (s_Building == 0 && go.activeInHierarchy) Wake(comp);
            return comp;
        }

        internal static object CreateRaw(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        private static void Wake(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.m_EnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c is Behaviour b && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Call(b, "OnDisable");
            }
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        private static void Activate(GameObject root)
        {
            foreach (var go in root.Descendants(false).ToArray())
                foreach (var c in go.m_Components.ToArray())
                    if (go.activeInHierarchy) Wake(c);
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (s_Building > 0) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) { Activate(go); PrintShownTexts(go); }
            else
                foreach (var g in Subtree(go).ToArray())
                    foreach (var c in g.m_Components.ToArray()) Sleep(c);
        }

        /// <summary>Text that comes into view when its object is switched on is printed, as a player sees it.</summary>
        private static void PrintShownTexts(GameObject go)
        {
            foreach (var g in go.Descendants(false).ToArray())
                foreach (var c in g.m_Components.ToArray())
                {
                    if ((c is Behaviour b ? !b.enabled : !(c is TextMesh)) || c.GetType().Assembly != typeof(Object).Assembly) continue;
                    var p = c.GetType().GetProperty("text", typeof(string));
                    var text = p?.GetValue(c) as string;
                    if (!string.IsNullOrEmpty(text)) PrintText(c, text);
                }
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.m_Children.ToArray())
                foreach (var g in Subtree(ch.gameObject)) yield return g;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (s_Building > 0 || b.m_Destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled)
            {
                if (!b.m_Awoken) Wake(b);
                else if (!b.m_EnableCalled) { b.m_EnableCalled = true; Call(b, "OnEnable"); }
            }
            else if (b.m_EnableCalled) { b.m_EnableCalled = false; Call(b, "OnDisable"); }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) { s_DestroyQueue.Add((obj, Time.time + t)); }

        /// <summary>
        /// A Transform passed here destroys its whole GameObject, whereas Unity refuses to destroy
        /// a Transform component and logs an error.
        /// </summary>
        public static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                // As Unity: every component's OnDisable, then every OnDestroy; components are still found meanwhile. The parent's
                // OnDestroy runs before its children go (its Transform last), so a child it detaches there (a trail left behind) stays.
                foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed) Sleep(c);
                foreach (var c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                foreach (var ch in go.transform.m_Children.ToArray()) DestroyNow(ch.gameObject);
                DestroyComponent(go.transform);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject so) { Call(so, "OnDisable"); Call(so, "OnDestroy"); ScriptableObject.s_Live.Remove(so); }
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            Sleep(c);
            if (c.m_Awoken) Call(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) CancelInvoke(mb, null);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method) { s_Invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method)); }

        internal static bool IsInvoking(MonoBehaviour mb, string method) { return s_Invokes.Any(i => i.target == (object)mb && (method == null || i.method == method)); }

        private static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (Object.IsNull(inv.target)) { s_Invokes.Remove(inv); continue; }
                if (inv.time > Time.time + 1e-5f) continue;
                if (inv.repeat > 0f) inv.time += inv.repeat; else s_Invokes.Remove(inv);
                if (inv.target.isActiveAndEnabled || inv.repeat <= 0f) Call(inv.target, inv.method);
            }
        }

        // ---- messages by name ----
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Finds an instance method by name and parameter count, any visibility, up the class chain.</summary>
        public static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method (0 or 1 argument) on one object as Unity does: an IEnumerator result is
        /// started as a coroutine; an exception is logged and does not stop the caller. Returns whether it existed.</summary>
        public static bool Call(object target, string method, params object[] args)
        {
            if (target == null) return false;
            object arg = args != null && args.Length > 0 ? args[0] : null;
            bool hasArg = args != null && args.Length > 0;
            MethodInfo m = null;
            if (hasArg)
            {
                m = FindMethod(target.GetType(), method, 1);
                if (m != null)
                {
                    var pt = m.GetParameters()[0].ParameterType;
                    if (arg != null && !pt.IsInstanceOfType(arg) && !(arg is IConvertible && pt.IsPrimitive)) m = null;
                    else if (arg == null && pt.IsValueType) m = null;
                }
            }
            if (m == null) m = FindMethod(target.GetType(), method, 0);
            if (m == null && !hasArg)
            {
                var m1 = FindMethod(target.GetType(), method, 1);
                if (m1 != null) { m = m1; hasArg = true; arg = m1.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m1.GetParameters()[0].ParameterType) : null; }
            }
            if (m == null) return false;
            try
            {
                object[] callArgs = m.GetParameters().Length == 1 ? new[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) } : null;
                var result = m.Invoke(target, callArgs);
                if (result is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        private static object ConvertArg(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            if (t.IsPrimitive && arg is IConvertible) return Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
            return arg;
        }

        internal static bool SendMessageTo(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is Behaviour)) continue;
                any |= value == null ? Call(c, method) : Call(c, method, value);
            }
            return any;
        }

        // ---- per-frame calls with cached delegates ----
        private static readonly Dictionary<(Type, string), bool> s_Has = new Dictionary<(Type, string), bool>();

        private static bool Has(Type t, string name)
        {
            if (!s_Has.TryGetValue((t, name), out var has)) s_Has[(t, name)] = has = FindMethod(t, name, 0) != null;
            return has;
        }

        private static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is Behaviour b && b.enabled && !b.m_Destroyed) list.Add(b);
            }
            // OrderBy is stable, so behaviours with the same DefaultExecutionOrder run in the
            // order their objects were registered; Unity promises no order among them and also
            // applies the project's Script Execution Order settings, which are not read here.
            return list.OrderBy(b => ExecutionOrder(b.GetType())).ToList();
        }

        private static readonly Dictionary<Type, int> s_Order = new Dictionary<Type, int>();

        private static int ExecutionOrder(Type t)
        {
            if (!s_Order.TryGetValue(t, out var o))
                s_Order[t] = o = (t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0;
            return o;
        }

        private static void RunStarts()
        {
            foreach (var b in ActiveBehaviours())
            {
                if (b.m_Started || !b.m_EnableCalled || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
        }

        private static void CallAll(string method)
        {
            foreach (var b in ActiveBehaviours())
                if (b.m_Started && b.isActiveAndEnabled && Has(b.GetType(), method)) Call(b, method);
        }

        private static void Hook(Action hook)
        {
            if (hook == null) return;
            foreach (Action h in hook.GetInvocationList())
            {
                try { h(); } catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        // ---- the frame ----
        /// <summary>Runs one frame of 1/60 s of unscaled time.</summary>
        public static void Step()
        {
            Time.BeginFrame(1f / FramesPerSecond);
            Input.BeginFrame();
            RunStarts();
            // No limit like Unity's Time.maximumDeltaTime caps how many fixed steps one frame
            // runs; fixed time is always caught up fully to Time.time.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.fixedDeltaTime > 0f)
            {
                Time.BeginFixed();
                CallAll("FixedUpdate");
                Hook(OnFixedUpdate);
                try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception ex) { Debug.LogException(ex); }
                Coroutines.Resume(Coroutines.Phase.FixedUpdate);
                Time.EndFixed();
            }
            RunStarts();
            CallAll("Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            RunInvokes();
            Hook(OnUpdate);
            CallAll("LateUpdate");
            Hook(OnLateUpdate);
            RunGUI();
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            RunDestroys();
            SceneManager.ProcessPending();
        }

        // ---- OnGUI: one call per key pressed this frame (a KeyDown event), then the repaint, whose drawing is printed
        // as `gui <objectname> <Component>: <what is drawn>` when it changes, as text is ----
        private static readonly Dictionary<Behaviour, string> s_GUIShown = new Dictionary<Behaviour, string>();

        /// <summary>
        /// Only KeyDown and Repaint events are sent, with no Layout pass and no mouse events; Unity
        /// calls OnGUI with a Layout event before each other event.
        /// </summary>
        private static void RunGUI()
        {
            var drawing = ActiveBehaviours().Where(b => b.m_Started && Has(b.GetType(), "OnGUI")).ToList();
            foreach (var gone in s_GUIShown.Keys.Where(b => !drawing.Contains(b)).ToList()) s_GUIShown.Remove(gone);
            if (drawing.Count == 0) return;
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                if (Input.GetKeyDown(key))
                    foreach (var b in drawing) CallGUI(b, new Event { type = EventType.KeyDown, keyCode = key });
            foreach (var b in drawing)
            {
                GUI.s_Drawn = new List<string>();
                CallGUI(b, new Event { type = EventType.Repaint });
                string shown = string.Join(" | ", GUI.s_Drawn);
                GUI.s_Drawn = null;
                if (s_GUIShown.TryGetValue(b, out var last) ? last == shown : shown.Length == 0) continue;
                s_GUIShown[b] = shown;
                Print("gui " + b.gameObject.name + " " + b.GetType().Name + ": " + shown);
            }
        }

        private static void CallGUI(Behaviour b, Event e)
        {
            if (!b.isActiveAndEnabled) return;
            Event.current = e;
            GUI.color = Color.white;
            Call(b, "OnGUI");
            Event.current = null;
        }

        /// <summary>Runs frames until the given span of unscaled time has passed, or the application quits.</summary>
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        private static void RunDestroys()
        {
            foreach (var d in s_DestroyQueue.ToArray())
            {
                if (d.time > Time.time + 1e-5f) continue;
                s_DestroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }
    }
}
