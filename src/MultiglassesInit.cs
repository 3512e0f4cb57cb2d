/*
 * Sets up the second Tilt Five player from the lobby's requested player count, then keeps the
 * spectator view in step with whoever it spectates. With more than one player, player two gets the
 * multiplayer culling mask and its objects are shown. Otherwise player two gets the default mask,
 * copies player one's gameboard, and its objects are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using TiltFive;

public class MultiglassesInit : MonoBehaviour
{
    public TiltFiveManager2 TiltFiveManager;
    public LayerMask DefaultMask = -1;
    public LayerMask MultiplayerMask = -1;

    public List<GameObject> PlayerTwoObjects = new List<GameObject>();

    private bool isPlayerTwoEnabled => MultiglassesLobby.desiredPlayerCount > 1;
    void Start()
    {
        if (TiltFiveManager == null)
        {
            Debug.LogWarning("No TiltFiveManager2 assigned to MultiglassesInit!");
            // Without a manager, none of the three setup steps run.
            return;
        }

        SetLayerMask();
        SetGameboard();
        SetGameObjectsActive();
    }

    void SetLayerMask()
    {
        TiltFiveManager.playerTwoSettings.glassesSettings.cullingMask = isPlayerTwoEnabled ? MultiplayerMask : DefaultMask;
    }

    void SetGameboard()
    {
        if (isPlayerTwoEnabled == false)
        {
            //copy p1 gameboard
            var p1Gameboard = TiltFiveManager.playerOneSettings.gameboardSettings;
            var settings = TiltFiveManager.playerTwoSettings.gameboardSettings;

            settings.copyPlayerOneGameboard = true;
            settings.currentGameBoard = p1Gameboard.currentGameBoard;
        }
    }

    void SetGameObjectsActive()
    {
        for (int i = 0; i < PlayerTwoObjects.Count; i++)
        {
            PlayerTwoObjects[i].SetActive(isPlayerTwoEnabled);
        }
    }

    private void Update()
    {
        PlayerIndex indexToCopy = TiltFiveManager.spectatorSettings.spectatedPlayer;
        // A nonzero spectated index maps to the allPlayerSettings entry one below it, so index 2
        // reads entry 1; the mask is copied again every frame so it follows any change.
        if (indexToCopy != 0)
        {
            //copy the culling mask from the spectated player
            var spectatedPlayerSettings = TiltFiveManager.allPlayerSettings[(int)indexToCopy - 1];
            TiltFiveManager.spectatorSettings.cullingMask = spectatedPlayerSettings.glassesSettings.cullingMask;
        }
    }
}
