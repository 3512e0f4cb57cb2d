// Stand-in for UnityEngine.ScriptableObject, TextAsset and Resources (Unity engine): data assets, and
// Resources.Load over src/Resources (copied beside the program): a TextAsset from .json/.txt/.bytes, a
// ScriptableObject from its .json, any other asset that the scene host registered under a path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)EngineLoop.CreateRaw(type);
            so.name = "";
            return Live(so);
        }

        public static ScriptableObject CreateInstance(string className)
        {
            var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            return t == null ? null : CreateInstance(t);
        }

        internal static ScriptableObject Live(ScriptableObject so)
        {
            s_Live.Add(so);
            EngineLoop.Call(so, "Awake");
            EngineLoop.Call(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Host side: registers an asset (prefab, clip, material...) under a Resources path.</summary>
        public static void Register(string path, Object asset) { s_Registered[path] = asset; }

        internal static void ResetAll() { s_Registered.Clear(); s_Loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (s_Registered.TryGetValue(path, out var reg) && type.IsInstanceOfType(reg) && reg) return reg;
            if (s_Loaded.TryGetValue((path, type), out var done) && done) return done;
            var file = FindFile(path);
            if (file == null) return null;
            Object asset = null;
            // A ScriptableObject asset comes only from a .json file read with JsonUtility, and a
            // file for any type that is neither a ScriptableObject nor assignable from TextAsset
            // (a GameObject, AudioClip or Material) gives null unless it was registered, unlike
            // Unity, which loads those assets from their files.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
            {
                var so = (ScriptableObject)EngineLoop.CreateRaw(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = Path.GetFileNameWithoutExtension(file);
                asset = ScriptableObject.Live(so);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (asset != null) s_Loaded[(path, type)] = asset;
            return asset;
        }

        private static string FindFile(string path)
        {
            var baseName = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(baseName);
            if (dir == null || !Directory.Exists(dir)) return null;
            var name = Path.GetFileName(baseName);
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"));
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            var result = new List<Object>();
            string prefix = path.TrimEnd('/');
            foreach (var kv in s_Registered)
                if ((prefix.Length == 0 || kv.Key.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase) || kv.Key.Equals(prefix, StringComparison.OrdinalIgnoreCase)) && type.IsInstanceOfType(kv.Value) && kv.Value)
                    result.Add(kv.Value);
            var dir = Path.Combine(Root, prefix);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    var a = Load(rel, type);
                    if (a != null && !result.Contains(a)) result.Add(a);
                }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The load runs at once and the request is completed before it is returned, unlike Unity,
        /// where the asynchronous load finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }
    }
}
