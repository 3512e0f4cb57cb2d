// Stand-in for the Tilt Five SDK settings classes (serialized on the TiltFive manager components):
// the fields src and the scene builders set; the device stand-in reads the pose objects from them.
using System;
using UnityEngine;

namespace TiltFive
{
    [Serializable]
    public class GlassesSettings
    {
        /// <summary>Camera moved with the glasses pose; also the player's pose root when set.</summary>
        public Camera headPoseCamera;
        public LayerMask cullingMask = -1;
    }

    [Serializable]
    public class GameBoardSettings
    {
        /// <summary>Board the player's poses are relative to.</summary>
        public GameBoard currentGameBoard;
        public bool copyPlayerOneGameboard;
    }

    [Serializable]
    public class WandSettings
    {
        /// <summary>Objects moved to the wand's pose each frame while the wand is connected.</summary>
        public GameObject gripPoint;
        public GameObject fingertipPoint;
        public GameObject aimPoint;
    }

    [Serializable]
    public class PlayerSettings
    {
        public PlayerIndex playerIndex;
        public GlassesSettings glassesSettings = new GlassesSettings();
        public GameBoardSettings gameboardSettings = new GameBoardSettings();
        public WandSettings rightWandSettings = new WandSettings();
        public WandSettings leftWandSettings = new WandSettings();

        public PlayerSettings() { }
        public PlayerSettings(PlayerIndex playerIndex) { this.playerIndex = playerIndex; }
    }

    [Serializable]
    public class SpectatorSettings
    {
        /// <summary>The player whose view the spectator camera shows; None for none.</summary>
        public PlayerIndex spectatedPlayer = PlayerIndex.One;
        public LayerMask cullingMask = -1;
    }
}
