// Stand-in for Unity's Instantiate (Unity engine): clones a whole hierarchy, or a non-GameObject asset, copying
// serialized fields (public or [SerializeField]; every field of the engine's own components) and pointing
// references into the cloned tree at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)EngineLoop.CreateRaw(original.GetType());
                var map0 = new Dictionary<Object, Object> { [original] = copy };
                CopyFields(original, copy, map0, true);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Live(so);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var clone = CloneTree(srcGo, map, pairs);
            clone.name = srcGo.name + "(Clone)";
            foreach (var (a, b) in pairs) CopyFields(a, b, map, a.GetType().Assembly == s_Engine);
            var t = clone.transform;
            if (parent != null)
            {
                t.SetParentSilently(parent);
                if (worldSpace && !position.HasValue) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            }
            else if (!srcGo.m_IsAsset && srcGo.transform.parent != null)
            {
                t.position = srcGo.transform.position;
                t.rotation = srcGo.transform.rotation;
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            EngineLoop.HierarchyActivityChanged(clone, false);
            return original is Component c ? (Object)map[c] : clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true);
            go.m_ActiveSelf = false;
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component nc;
                if (c is Transform st)
                {
                    if (st.GetType() != typeof(Transform)) go.AddComponent(st.GetType());
                    nc = go.transform;
                    go.transform.CopyLocalFrom(st);
                }
                else
                {
                    nc = (Component)EngineLoop.CreateRaw(c.GetType());
                    nc.m_GameObject = go;
                    go.m_Components.Add(nc);
                }
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.SetParentSilently(go.transform);
                cc.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            go.m_ActiveSelf = src.m_ActiveSelf;
            return go;
        }

        private static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();

        private static FieldInfo[] Fields(Type type, bool all)
        {
            if (s_Fields.TryGetValue((type, all), out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    if (all ? f.DeclaringType.Assembly == s_Engine || IsSerialized(f) : IsSerialized(f)) list.Add(f);
                }
            return s_Fields[(type, all)] = list.ToArray();
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.GetCustomAttribute<SerializeReference>() == null) return false;
            return Serializable(f.FieldType);
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<T>> count as serializable here,
            // because the element type is checked recursively, so their fields are copied on
            // Instantiate, unlike Unity, which does not serialize a list or array whose elements
            // are themselves lists or arrays.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
            return t.IsSerializable || (t.IsValueType && t.Assembly == s_Engine);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all, int depth = 0)
        {
            if (from is Behaviour fb && to is Behaviour tb) tb.enabled = fb.enabled;
            foreach (var f in Fields(from.GetType(), all))
            {
                if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(Transform) && !all) continue;
                f.SetValue(to, Map(f.GetValue(from), map, all, depth));
            }
        }

        private static object Map(object v, Dictionary<Object, Object> map, bool all, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Map(arr.GetValue(i), map, all, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(Map(e, map, all, depth + 1));
                return nl;
            }
            if (!all && !t.IsSerializable) return v;
            if (t.Assembly == s_Engine && !t.IsValueType && all && !t.IsSerializable) return v;
            if (typeof(Delegate).IsAssignableFrom(t)) return v;
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (t.IsValueType && !HasObjectRefs(t)) return v;
            // Inside a nested serializable class or struct, every instance field is copied,
            // private ones without SerializeField included, unless it is marked NonSerialized,
            // unlike Unity, which copies only public or SerializeField fields of nested types.
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized) f.SetValue(copy, Map(f.GetValue(v), map, all, depth + 1));
            return copy;
        }

        private static bool HasObjectRefs(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (f.FieldType.Assembly != s_Engine || !f.FieldType.IsValueType));
        }
    }

    public partial class Transform
    {
        internal void SetParentSilently(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }
    }
}
