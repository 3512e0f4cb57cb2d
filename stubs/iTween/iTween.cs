// Stand-in for iTween (a tween library driven by hashtable arguments): MoveTo/MoveBy/RotateTo/RotateBy/ScaleTo/ScaleBy
// add an iTween component to the target that interpolates its transform over engine time each Update, with
// "time"/"speed"/"delay"/"easetype"/"looptype"/"islocal"/"ignoretimescale" and onstart/onupdate/oncomplete messages
// (sent by name to the callback target, with params); a newer tween of the same kind replaces a running one.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    [NonSerialized] public string type, method;
    [NonSerialized] private Hashtable m_Args;
    [NonSerialized] private float m_Time, m_DelayLeft, m_Percentage;
    [NonSerialized] private bool m_Started, m_Stopped, m_Reverse, m_IsLocal, m_Unscaled, m_World;
    [NonSerialized] private EaseType m_Ease;
    [NonSerialized] private LoopType m_Loop;
    [NonSerialized] private Vector3 m_From, m_To;
    [NonSerialized] private Quaternion m_FromRot;

    // ---- public API ----
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("iTween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleBy(GameObject target, Vector3 amount, float time) { ScaleBy(target, Hash("amount", amount, "time", time)); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }

    /// <summary>Stops and removes every iTween on the target (of one kind: "move", "rotate", "scale", when given).</summary>
    public static void Stop(GameObject target) { Stop(target, null); }
    public static void Stop(GameObject target, string type)
    {
        if (target == null) return;
        // Only the kind is compared ("move", "rotate", "scale", ignoring case), while iTween
        // compares the start of kind plus method, so there "moveto" or "rotateby" also stop tweens
        // and here they stop none.
        foreach (var t in target.GetComponents<iTween>())
            if (type == null || string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
    }
    public static void Stop() { foreach (var t in FindObjectsOfType<iTween>()) t.Dispose(); }
    public static int Count(GameObject target) { return target == null ? 0 : target.GetComponents<iTween>().Length; }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null) { Debug.LogError("iTween Error: " + type + method + " needs a target GameObject"); return; }
        args = args != null ? (Hashtable)args.Clone() : new Hashtable();
        foreach (var other in target.GetComponents<iTween>())
            if (other.type == type && !other.m_Stopped) other.Dispose();
        var tw = target.AddComponent<iTween>();
        tw.Init(args, type, method);
    }

    // ---- one tween ----
    private void Init(Hashtable args, string type, string method)
    {
        this.type = type; this.method = method; m_Args = args;
        m_Time = Num("time", 1f);
        m_DelayLeft = Num("delay", 0f);
        m_Ease = Enum<EaseType>("easetype", EaseType.easeOutExpo);
        m_Loop = Enum<LoopType>("looptype", LoopType.none);
        m_IsLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        m_Unscaled = args.ContainsKey("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
    }

    private float Num(string key, float fallback) { return m_Args.ContainsKey(key) ? Convert.ToSingle(m_Args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback; }

    private T Enum<T>(string key, T fallback) where T : struct
    {
        if (!m_Args.ContainsKey(key)) return fallback;
        object v = m_Args[key];
        if (v is T t) return t;
        if (v != null && System.Enum.TryParse(v.ToString(), true, out T parsed)) return parsed;
        Debug.LogError("iTween Error: unknown " + key + " '" + v + "'");
        return fallback;
    }

    private Vector3 VecArg(string key, Vector3 current, bool isRotation)
    {
        Vector3 v = current;
        if (m_Args.ContainsKey(key))
        {
            object o = m_Args[key];
            if (o is Transform tr) v = isRotation ? (m_IsLocal ? tr.localEulerAngles : tr.eulerAngles) : key == "scale" ? tr.localScale : (m_IsLocal ? tr.localPosition : tr.position);
            else if (o is Vector3 vec) v = vec;
        }
        if (m_Args.ContainsKey("x")) v.x = Num("x", 0f);
        if (m_Args.ContainsKey("y")) v.y = Num("y", 0f);
        if (m_Args.ContainsKey("z")) v.z = Num("z", 0f);
        return v;
    }

    private Vector3 Current()
    {
        switch (type)
        {
            case "move": return m_IsLocal ? transform.localPosition : transform.position;
            case "rotate": return m_IsLocal ? transform.localEulerAngles : transform.eulerAngles;
            default: return transform.localScale;
        }
    }

    /// <summary>Takes the start values when the tween begins (after its delay).</summary>
    private void Setup()
    {
        m_From = Current();
        m_FromRot = m_IsLocal ? transform.localRotation : transform.rotation;
        Vector3 amount = m_Args.ContainsKey("amount") && m_Args["amount"] is Vector3 a ? a : Vector3.zero;
        if (method == "by" && m_Args.ContainsKey("x")) amount.x = Num("x", 0f);
        if (method == "by" && m_Args.ContainsKey("y")) amount.y = Num("y", 0f);
        if (method == "by" && m_Args.ContainsKey("z")) amount.z = Num("z", 0f);
        bool world = m_Args.ContainsKey("space") && m_Args["space"] is Space s && s == Space.World;
        switch (type + method)
        {
            case "moveto": m_To = VecArg("position", m_From, false); break;
            case "moveby": m_To = m_From + (world || m_IsLocal ? amount : transform.rotation * amount); break;
            case "rotateto":
                m_To = VecArg("rotation", m_From, true);
                for (int i = 0; i < 3; i++) m_To[i] = m_From[i] + Mathf.DeltaAngle(m_From[i], m_To[i]);
                break;
            case "rotateby": m_To = amount * 360f; m_World = world && !m_IsLocal; break;
            case "scaleto": m_To = VecArg("scale", m_From, false); break;
            case "scaleby": m_To = Vector3.Scale(m_From, amount); break;
        }
        if (m_Args.ContainsKey("speed"))
        {
            float dist = type + method == "rotateby" ? m_To.magnitude : (m_To - m_From).magnitude;
            float speed = Num("speed", 1f);
            m_Time = speed > 0f ? dist / speed : 0f;
        }
    }

    private void Apply(float p)
    {
        float e = Ease(m_Ease, p);
        if (type + method == "rotateby")
        {
            Quaternion d = Quaternion.Euler(m_To * e);
            Quaternion r = m_World ? d * m_FromRot : m_FromRot * d;
            if (m_IsLocal) transform.localRotation = r; else transform.rotation = r;
            return;
        }
        Vector3 v = Vector3.LerpUnclamped(m_From, m_To, e);
        switch (type)
        {
            case "move": if (m_IsLocal) transform.localPosition = v; else transform.position = v; break;
            case "rotate": if (m_IsLocal) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            default: transform.localScale = v; break;
        }
    }

    private void Update()
    {
        if (m_Stopped) return;
        if (m_Args == null) { Dispose(); return; }
        float dt = m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_DelayLeft > 0f)
        {
            m_DelayLeft -= dt;
            if (m_DelayLeft > 0f) return;
            dt = -m_DelayLeft;
        }
        if (!m_Started)
        {
            m_Started = true;
            Setup();
            Callback("onstart");
            if (m_Stopped) return;
        }
        float step = m_Time > 0f ? dt / m_Time : 1f;
        m_Percentage += m_Reverse ? -step : step;
        bool done = m_Reverse ? m_Percentage <= 0f : m_Percentage >= 1f;
        if (done) m_Percentage = m_Reverse ? 0f : 1f;
        Apply(m_Percentage);
        Callback("onupdate");
        if (!done || m_Stopped) return;
        switch (m_Loop)
        {
            case LoopType.none: Dispose(); break;
            case LoopType.loop: m_Percentage = 0f; Apply(0f); break;
            case LoopType.pingPong: m_Reverse = !m_Reverse; break;
        }
        Callback("oncomplete");
    }

    private void Callback(string key)
    {
        if (!m_Args.ContainsKey(key)) return;
        object cb = m_Args[key];
        object param = m_Args.ContainsKey(key + "params") ? m_Args[key + "params"] : null;
        if (cb is Action<object> act) { act(param); return; }
        if (!(cb is string name) || name.Length == 0) return;
        GameObject target = m_Args.ContainsKey(key + "target") && m_Args[key + "target"] is GameObject go ? go : gameObject;
        if (target == null) return;
        if (param != null) target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
    }

    private void Dispose()
    {
        m_Stopped = true;
        Destroy(this);
    }

    // ---- easing ----
    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.spring:
                t = Mathf.Clamp01(t);
                return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case EaseType.punch:
                if (t <= 0f || t >= 1f) return 0f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.3f / 4f) * (2f * Mathf.PI) / 0.3f);
        }
        string n = ease.ToString().Substring(4); // easeInOutQuad -> InOutQuad
        // Named curves come from DG.Tweening's EaseManager rather than iTween's own easing
        // formulas, so eased values can differ slightly from iTween's.
        return EaseManager.Evaluate((Ease)System.Enum.Parse(typeof(Ease), n), t);
    }
}
