// Stand-in for UnityEngine.Material, Shader and MaterialPropertyBlock (Unity engine): materials keep their shader,
// named properties (colors, floats, ints, vectors, textures with offset/scale), keywords and render queue; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MaterialPropertyType { Float = 0 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();

        public Shader() { }
        internal Shader(string n) { name = n; }

        /// <summary>
        /// Settable here, unlike Unity, where a shader's renderQueue is read-only and comes from
        /// the shader's Queue tag. The default of 2000 is the Geometry queue.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        /// <summary>Shaders are known by name; asking for one by name always gives the same object.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                // Any non-null name yields a shader here. It is created on first request and
                // reused for later calls, so Find never returns null unless the name is null.
                // Unity returns null when no shader of that name is loaded.
                if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader(name);
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name ?? "", out int id)) { id = s_Names.Count; s_Names.Add(name ?? ""); s_Ids[name ?? ""] = id; }
                return id;
            }
        }

        internal static string IdToName(int id) { lock (s_Ids) return id >= 0 && id < s_Names.Count ? s_Names[id] : "#" + id; }
    }

    /// <summary>Named shader properties shared by Material and MaterialPropertyBlock, kept in two parallel lists so
    /// that Object.Instantiate's field copy gives a clone its own storage.</summary>
    internal sealed class ShaderProperties
    {
        public readonly List<string> Keys;
        public readonly List<object> Vals;

        public ShaderProperties() : this(new List<string>(), new List<object>()) { }
        public ShaderProperties(List<string> keys, List<object> vals) { Keys = keys; Vals = vals; }

        public int Count { get { return Keys.Count; } }
        public bool Has(string name) { return Keys.IndexOf(name ?? "") >= 0; }
        public void Clear() { Keys.Clear(); Vals.Clear(); }

        public void CopyFrom(ShaderProperties other)
        {
            Keys.Clear(); Vals.Clear();
            Keys.AddRange(other.Keys); Vals.AddRange(other.Vals);
        }

        public void Set(string name, object value)
        {
            int i = Keys.IndexOf(name ?? "");
            if (i >= 0) Vals[i] = value; else { Keys.Add(name ?? ""); Vals.Add(value); }
        }

        bool TryGet(string name, out object v)
        {
            int i = Keys.IndexOf(name ?? "");
            v = i >= 0 ? Vals[i] : null;
            return i >= 0;
        }

        public T Get<T>(string name, T fallback) { return TryGet(name, out var v) && v is T t ? t : fallback; }

        public float GetFloat(string name)
        {
            if (TryGet(name, out var v))
            {
                if (v is float f) return f;
                if (v is int i) return i;
            }
            return 0f;
        }

        public Vector4 GetVector(string name)
        {
            if (TryGet(name, out var v))
            {
                if (v is Vector4 v4) return v4;
                if (v is Color c) return c;
            }
            return Vector4.zero;
        }

        public Color GetColor(string name)
        {
            if (TryGet(name, out var v))
            {
                if (v is Color c) return c;
                if (v is Vector4 v4) return v4;
            }
            return new Color(0f, 0f, 0f, 0f);
        }
    }

    public class Material : Object
    {
        List<string> m_PropKeys = new List<string>();
        List<object> m_PropValues = new List<object>();
        List<string> m_Keywords = new List<string>();
        Shader m_Shader;
        int m_RenderQueue = -1;
        [NonSerialized] ShaderProperties m_View;

        ShaderProperties Props
        {
            get
            {
                if (m_View == null || !ReferenceEquals(m_View.Keys, m_PropKeys) || !ReferenceEquals(m_View.Vals, m_PropValues))
                    m_View = new ShaderProperties(m_PropKeys, m_PropValues);
                return m_View;
            }
        }

        // Used by Object.Instantiate, which then copies every field.
        private Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
            // Every material starts with _Color set to white, whatever its shader, so color,
            // GetColor("_Color") and HasProperty("_Color") give a value on any material. In Unity
            // they depend on the shader declaring _Color, and reading color on a shader without it
            // logs an error.
            Props.Set("_Color", Color.white);
        }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        // Clones made by Object.Instantiate keep every property but own their storage.
        internal Material CloneMaterial(string newName)
        {
            var m = new Material(this);
            m.name = newName;
            return m;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); } set { m_RenderQueue = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public string[] shaderKeywords
        {
            get { return m_Keywords.ToArray(); }
            set { m_Keywords.Clear(); if (value != null) foreach (var k in value) EnableKeyword(k); }
        }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }

        /// <summary>A property is known once it has been set (there are no shader sources to read defaults from).</summary>
        public bool HasProperty(string name) { return Props.Has(name) || Props.Has((name ?? "") + "_ST"); }
        public bool HasProperty(int nameID) { return HasProperty(Shader.IdToName(nameID)); }

        /// <summary>The names of the float properties set on the material (ints are kept as floats).</summary>
        public string[] GetPropertyNames(MaterialPropertyType type)
        {
            var names = new List<string>();
            for (int i = 0; i < m_PropKeys.Count; i++)
                if (type == MaterialPropertyType.Float && m_PropValues[i] is float) names.Add(m_PropKeys[i]);
            return names.ToArray();
        }

        public void SetColor(string name, Color value) { Props.Set(name, value); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public Color GetColor(string name) { return Props.GetColor(name); }
        public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }

        public void SetFloat(string name, float value) { Props.Set(name, value); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public float GetFloat(string name) { return Props.GetFloat(name); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }

        public void SetInt(string name, int value) { Props.Set(name, (float)value); }
        public void SetInt(int nameID, int value) { SetInt(Shader.IdToName(nameID), value); }
        public int GetInt(string name) { return (int)Props.GetFloat(name); }
        public int GetInt(int nameID) { return GetInt(Shader.IdToName(nameID)); }

        public void SetVector(string name, Vector4 value) { Props.Set(name, value); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public Vector4 GetVector(string name) { return Props.GetVector(name); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }

        public void SetTexture(string name, Texture value) { Props.Set(name, value); }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
        public Texture GetTexture(string name) { return Props.Get<Texture>(name, null); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }

        // Offset and scale live in the "<name>_ST" vector (scale.xy, offset.zw), as Unity stores them.
        Vector4 GetST(string name) { return Props.Get((name ?? "") + "_ST", new Vector4(1f, 1f, 0f, 0f)); }
        public void SetTextureOffset(string name, Vector2 value) { var st = GetST(name); st.z = value.x; st.w = value.y; Props.Set(name + "_ST", st); }
        public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.IdToName(nameID), value); }
        public Vector2 GetTextureOffset(string name) { var st = GetST(name); return new Vector2(st.z, st.w); }
        public Vector2 GetTextureOffset(int nameID) { return GetTextureOffset(Shader.IdToName(nameID)); }
        public void SetTextureScale(string name, Vector2 value) { var st = GetST(name); st.x = value.x; st.y = value.y; Props.Set(name + "_ST", st); }
        public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.IdToName(nameID), value); }
        public Vector2 GetTextureScale(string name) { var st = GetST(name); return new Vector2(st.x, st.y); }
        public Vector2 GetTextureScale(int nameID) { return GetTextureScale(Shader.IdToName(nameID)); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException(nameof(mat));
            Props.CopyFrom(mat.Props);
            m_Keywords.Clear();
            m_Keywords.AddRange(mat.m_Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }

        /// <summary>Blends colors, floats and vectors that both materials hold.</summary>
        public void Lerp(Material start, Material end, float t)
        {
            var sp = start.Props;
            for (int i = 0; i < sp.Count; i++)
            {
                string key = sp.Keys[i];
                object a = sp.Vals[i], e = end.Props.Get<object>(key, null);
                if (a is Color c0 && e is Color c1) Props.Set(key, Color.Lerp(c0, c1, t));
                else if (a is float f0 && e is float f1) Props.Set(key, Mathf.Lerp(f0, f1, t));
                else if (a is Vector4 v0 && e is Vector4 v1) Props.Set(key, Vector4.Lerp(v0, v1, t));
            }
        }

        internal static Material s_Default;
        /// <summary>The shared material a renderer shows when the scene gave it none (Unity's Default-Material).</summary>
        internal static Material DefaultMaterial
        {
            get
            {
                if (s_Default == null) s_Default = new Material(Shader.Find("Standard")) { name = "Default-Material" };
                return s_Default;
            }
        }
    }

    public sealed class MaterialPropertyBlock
    {
        ShaderProperties m_Props = new ShaderProperties();

        internal ShaderProperties Props { get { return m_Props; } }
        internal void CopyFrom(MaterialPropertyBlock other) { if (other == null) m_Props.Clear(); else m_Props.CopyFrom(other.m_Props); }

        public void Clear() { m_Props.Clear(); }

        public void SetColor(string name, Color value) { m_Props.Set(name, value); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public Color GetColor(string name) { return m_Props.GetColor(name); }
        public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }
        public void SetFloat(string name, float value) { m_Props.Set(name, value); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public float GetFloat(string name) { return m_Props.GetFloat(name); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }
        public void SetInt(string name, int value) { m_Props.Set(name, (float)value); }
        public int GetInt(string name) { return (int)m_Props.GetFloat(name); }
        public void SetVector(string name, Vector4 value) { m_Props.Set(name, value); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public Vector4 GetVector(string name) { return m_Props.GetVector(name); }
        public void SetTexture(string name, Texture value) { m_Props.Set(name, value); }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
        public Texture GetTexture(string name) { return m_Props.Get<Texture>(name, null); }
    }
}
