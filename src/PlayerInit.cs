/*
 * Configures one Tilt Five player slot at startup from the lobby's desired player count. It picks
 * the glasses culling mask, makes extra players share player one's gameboard, and shows or hides
 * the slot's objects. Start stops with a warning if no index or manager is assigned. Update keeps
 * the spectator culling mask equal to the spectated player's mask.
 */
using System.Collections.Generic;
using UnityEngine;
using TiltFive;

public class PlayerInit : MonoBehaviour
{
    [SerializeField]
    public LayerMask DefaultMask = -1;
    [SerializeField]
    public LayerMask MultiplayerMask = -1;
    public PlayerIndex PlayerIndex;
    public TiltFiveManager2 TiltFiveManager;
    public List<GameObject> PlayerObjects = new List<GameObject>();

    /// <summary>
    /// Whether this player is enabled.
    /// </summary>
    private bool isPlayerEnabled
    {
        // Settings arrays are indexed by PlayerIndex - 1, so this means count >= index. For
        // example, Two is enabled when desiredPlayerCount is 2 or more.
        get { return MultiglassesLobby.desiredPlayerCount > (int)PlayerIndex - 1; }
    }

    void Start()
    {
        if (PlayerIndex == PlayerIndex.None)
        {
            Debug.LogWarning("No player index assigned to PlayerInit!");
            return;
        }

        if (TiltFiveManager == null)
        {
            Debug.LogWarning("No TiltFiveManager2 assigned to PlayerInit!");
            return;
        }

        SetLayerMask();
        SetGameboard();
        SetGameObjectsActive();
    }

    private void SetLayerMask()
    {
        // Enabled players get MultiplayerMask and disabled ones get DefaultMask. Both default to
        // -1, which covers every layer.
        TiltFiveManager.allPlayerSettings[(int)PlayerIndex - 1].glassesSettings.cullingMask = isPlayerEnabled ? MultiplayerMask : DefaultMask;
    }

    private void SetGameboard()
    {
        // Same test as isPlayerEnabled, written with >=. Player one always keeps its own
        // gameboard.
        if (PlayerIndex != PlayerIndex.One && MultiglassesLobby.desiredPlayerCount >= (int)PlayerIndex)
        {
            GameBoardSettings P1Settings = TiltFiveManager.allPlayerSettings[0].gameboardSettings;
            GameBoardSettings PnSettings = TiltFiveManager.allPlayerSettings[(int)PlayerIndex - 1].gameboardSettings;

            PnSettings.copyPlayerOneGameboard = true;
            // Sets the copy flag and gives this slot player one's current board.
            PnSettings.currentGameBoard = P1Settings.currentGameBoard;
        }
    }

    private void SetGameObjectsActive()
    {
        // Disabled slots hide their objects, and enabled slots explicitly reactivate them.
        for (int i = 0; i < PlayerObjects.Count; i++)
        {
            PlayerObjects[i].SetActive(isPlayerEnabled);
        }
    }

    void Update()
    {
        // Runs on every PlayerInit each frame, so with several players the same mask is written
        // more than once per frame.
        PlayerIndex spectatingPlayerIndex = TiltFiveManager.spectatorSettings.spectatedPlayer;

        // None means nobody is spectated, and the spectator mask is left unchanged.
        if (spectatingPlayerIndex != PlayerIndex.None)
        {
            PlayerSettings spectatingPlayerSettings = TiltFiveManager.allPlayerSettings[(int)spectatingPlayerIndex - 1];
            TiltFiveManager.spectatorSettings.cullingMask = spectatingPlayerSettings.glassesSettings.cullingMask;
        }
    }
}
