// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are built by the host, which registers one
// builder per scene name; LoadScene/LoadSceneAsync (single or additive) unload the old scene's objects (not
// DontDestroyOnLoad ones) at the end of the frame, build the named scene, and raise sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;
        internal int m_BuildIndex;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public int handle { get { return m_Handle; } }
        /// <summary>
        /// The path is always built from the scene name under Assets/Scenes, whatever folder holds
        /// the scene asset, whereas Unity returns the real path of the scene's asset.
        /// </summary>
        public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
        public bool IsValid() { return m_Handle != 0; }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        private static readonly List<(string name, Action build)> s_Builders = new List<(string, Action)>();
        internal static readonly List<Scene> s_Loaded = new List<Scene>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static Scene s_Active;
        private static Scene? s_Building;
        private static int s_NextHandle;

        /// <summary>Host side: the builder that creates a scene's objects when it is loaded. Order gives build indices.</summary>
        public static void RegisterBuilder(string name, Action build)
        {
            s_Builders.RemoveAll(b => b.name == name);
            s_Builders.Add((name, build));
        }

        public static bool HasBuilder(string name) { return s_Builders.Any(b => b.name == name); }
        public static IEnumerable<string> BuilderNames { get { return s_Builders.Select(b => b.name); } }

        internal static void ResetAll()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = default;
            s_Building = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            Resources.ResetAll();
        }

        internal static Scene SceneForNewObjects() { return s_Building ?? s_Active; }

        public static Scene GetActiveScene() { return s_Active; }
        public static Scene GetSceneByName(string name) { return s_Loaded.FirstOrDefault(s => s.m_Name == name); }
        public static Scene GetSceneByBuildIndex(int index) { return s_Loaded.FirstOrDefault(s => s.m_BuildIndex == index); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Request(sceneName, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int buildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(buildIndex)); }
        /// <summary>
        /// Unloading happens at once here, and the returned operation is already complete, whereas
        /// Unity unloads over later frames. Nothing here stops the last loaded scene from being
        /// unloaded, or picks a new active scene when the active one goes; Unity does both.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.IsValid()) Unload(scene);
            op.Complete();
            return op;
        }

        private static string NameOf(int index) { return index >= 0 && index < s_Builders.Count ? s_Builders[index].name : "#" + index; }

        private static AsyncOperation Request(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            if (!HasBuilder(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            s_Pending.Add((name, mode, op));
            return op;
        }

        /// <summary>Host side: loads a scene at once (the first scene, or a test's).</summary>
        public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!HasBuilder(name)) throw new ArgumentException("No scene named '" + name + "'");
            DoLoad(name, mode);
        }

        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                if (!p.op.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                DoLoad(p.name, p.mode);
                p.op.Complete();
            }
        }

        private static void Unload(Scene scene)
        {
            foreach (var go in EngineLoop.AllObjects().ToArray())
                if (go.transform.parent == null && !go.m_DontDestroy && go.m_Scene.m_Handle == scene.m_Handle) EngineLoop.DestroyNow(go);
            s_Loaded.RemoveAll(s => s.m_Handle == scene.m_Handle);
            sceneUnloaded?.Invoke(scene);
        }

        private static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Loaded.ToArray()) Unload(s);
            var scene = new Scene { m_Handle = ++s_NextHandle, m_Name = name, m_BuildIndex = s_Builders.FindIndex(b => b.name == name) };
            s_Loaded.Add(scene);
            var old = s_Active;
            if (mode == LoadSceneMode.Single) s_Active = scene;
            EngineLoop.Print("scene: " + name);
            s_Building = scene;
            EngineLoop.BeginBuild();
            try { s_Builders.First(b => b.name == name).build(); }
            finally { s_Building = null; EngineLoop.EndBuild(); }
            if (mode == LoadSceneMode.Single) { Time.LevelLoaded(); activeSceneChanged?.Invoke(old, scene); }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
