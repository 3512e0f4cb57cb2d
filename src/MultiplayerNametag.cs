/*
 * Turns a nametag that shows its player's number so that it faces away from the other player's
 * glasses, and only in games with more than one player. Start launches one coroutine per expected
 * player; each waits for the glasses to connect and then stores the other player's pose root.
 * While either root is missing and no coroutine is marked as running, Update calls Start again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using TiltFive;

public class MultiplayerNametag : MonoBehaviour
{
    public TextMeshProUGUI playerNumber;
    Transform playerOne;
    Transform playerTwo;

    public PlayerIndex associatedPlayer = PlayerIndex.One;

    private bool ready
    {
        get
        {
            if (MultiglassesLobby.desiredPlayerCount <= 1)
                return false;
            return playerOne != null && playerTwo != null;
        }
    }

    Coroutine waitForPlayersCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < MultiglassesLobby.desiredPlayerCount; i++)
        {
            // Each launch overwrites the handle, so it tracks only the last coroutine started.
            waitForPlayersCoroutine = StartCoroutine(GetPlayerPoseRoot((PlayerIndex)(i + 1)));
        }
        
        playerNumber.text = ((int)associatedPlayer).ToString() ;
    }

    IEnumerator GetPlayerPoseRoot(PlayerIndex playerIndex)
    {
        yield return new TiltFive.Player.WaitUntilPlayerConnected(PlayerIndex.One);
        if (MultiglassesLobby.desiredPlayerCount > 1)
            yield return new TiltFive.Player.WaitUntilPlayerConnected(PlayerIndex.Two);
        
        if (playerIndex == PlayerIndex.One && MultiglassesLobby.desiredPlayerCount > 1)
            playerTwo = Glasses.GetPoseRoot(PlayerIndex.Two).transform;

        if (playerIndex == PlayerIndex.Two)
            playerOne = Glasses.GetPoseRoot(PlayerIndex.One).transform;

        waitForPlayersCoroutine = null;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!ready)
        {
            if (waitForPlayersCoroutine == null)
                Start();
            return;
        }

        if (associatedPlayer == PlayerIndex.One)
        {
            // LookAt aims the tag at the other player, and reversing forward then points it away
            // from them.
            transform.LookAt(playerTwo, playerTwo.up);
            transform.forward = -transform.forward;
        }

        if (associatedPlayer == PlayerIndex.Two)
        {
            transform.LookAt(playerOne, playerOne.up);
            transform.forward = -transform.forward;
        }
    }
}
