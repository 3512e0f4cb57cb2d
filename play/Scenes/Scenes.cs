// The scene builders: one per scene name that the code loads, each a static method of Scenes marked
// [Scene("Name")]. A builder creates just the objects, components, prefabs, data and settings that the scene's
// scripts need, with their serialized fields set as the scene would; it never does the scripts' own work.
using System;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace Play
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;
        public SceneAttribute(string name) { Name = name; }
    }

    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            Round.RegisterGlobals();
            foreach (var m in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                foreach (SceneAttribute a in m.GetCustomAttributes(typeof(SceneAttribute), false))
                    SceneManager.RegisterBuilder(a.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
        }

        /// <summary>The program's first scene: its scene core sets up the globals.</summary>
        [Scene("Boot")]
        public static void Boot()
        {
            new UnityEngine.GameObject("SceneCore").AddComponent<SceneCore>();
        }
    }
}
