// Stand-in for TiltFive.TiltFiveManager / TiltFiveManager2 (Tilt Five SDK scene components holding
// the per-player glasses, wand and board settings) and the SDK's scene-info lookup: plain components
// that the device stand-in reads to find pose objects and boards.
using System.Collections.Generic;
using UnityEngine;

namespace TiltFive
{
    /// <summary>Implemented by the Tilt Five manager components.</summary>
    public interface ISceneInfo
    {
    }

    /// <summary>Finds the Tilt Five manager of the scene: the last one woken that still exists.</summary>
    public static class TiltFiveSingletonHelper
    {
        static readonly List<MonoBehaviour> managers = new List<MonoBehaviour>();

        internal static void Register(MonoBehaviour manager) { managers.Remove(manager); managers.Add(manager); }
        internal static void Unregister(MonoBehaviour manager) { managers.Remove(manager); }

        static T Last<T>() where T : MonoBehaviour
        {
            for (int i = managers.Count - 1; i >= 0; i--)
            {
                if (managers[i] == null) { managers.RemoveAt(i); continue; }
                if (managers[i] is T found) return found;
            }
            return null;
        }

        internal static TiltFiveManager2 Manager2 => Last<TiltFiveManager2>();
        internal static TiltFiveManager Manager1 => Last<TiltFiveManager>();

        public static bool TryGetISceneInfo(out ISceneInfo sceneInfo)
        {
            sceneInfo = (ISceneInfo)Manager2 ?? Manager1;
            return sceneInfo != null;
        }
    }

    /// <summary>Single-player manager: settings for player one.</summary>
    public class TiltFiveManager : MonoBehaviour, ISceneInfo
    {
        public GlassesSettings glassesSettings = new GlassesSettings();
        public GameBoardSettings gameBoardSettings = new GameBoardSettings();
        public WandSettings rightWandSettings = new WandSettings();
        public WandSettings leftWandSettings = new WandSettings();

        [System.NonSerialized] PlayerSettings view;

        /// <summary>The same settings objects seen as player one's PlayerSettings.</summary>
        internal PlayerSettings PlayerOneSettings
        {
            get
            {
                view ??= new PlayerSettings(PlayerIndex.One);
                view.glassesSettings = glassesSettings;
                view.gameboardSettings = gameBoardSettings;
                view.rightWandSettings = rightWandSettings;
                view.leftWandSettings = leftWandSettings;
                return view;
            }
        }

        void Awake() { TiltFiveSingletonHelper.Register(this); }
        void OnDestroy() { TiltFiveSingletonHelper.Unregister(this); }
    }

    /// <summary>Multi-player manager: settings for players one to four and a spectator view.</summary>
    public class TiltFiveManager2 : MonoBehaviour, ISceneInfo
    {
        public PlayerSettings playerOneSettings = new PlayerSettings(PlayerIndex.One);
        public PlayerSettings playerTwoSettings = new PlayerSettings(PlayerIndex.Two);
        public PlayerSettings playerThreeSettings = new PlayerSettings(PlayerIndex.Three);
        public PlayerSettings playerFourSettings = new PlayerSettings(PlayerIndex.Four);
        public SpectatorSettings spectatorSettings = new SpectatorSettings();

        /// <summary>Players one to four, indexed from 0.</summary>
        public PlayerSettings[] allPlayerSettings => new[] { playerOneSettings, playerTwoSettings, playerThreeSettings, playerFourSettings };

        public uint supportedPlayerCount => (uint)DeviceState.MaxPlayers;

        void Awake() { TiltFiveSingletonHelper.Register(this); }
        void OnDestroy() { TiltFiveSingletonHelper.Unregister(this); }
    }
}
