// The scene builders: one per scene name that the code loads. A builder creates just the objects, components,
// prefabs, data and settings that the scene's scripts need, with their serialized fields set as the scene
// would; it never does the scripts' own work.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Play
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            Round.RegisterGlobals();
            SceneManager.RegisterBuilder("MainMenu", MainMenuPlaceholder);
            SceneManager.RegisterBuilder("TargetShooting", TargetShooting);
        }

        /// <summary>Until the front end is built: a plain main menu scene.</summary>
        private static void MainMenuPlaceholder()
        {
            new GameObject("MainMenu");
        }
    }
}
