/*
 * Event payloads naming the Tilt Five player that died or spawned; a spawn also carries the avatar
 * object and a respawn flag that defaults to false.
 */
using UnityEngine;
using TiltFive;

public struct T5_PlayerDeathEvent
{
    public PlayerIndex playerIndex;

    public T5_PlayerDeathEvent(PlayerIndex playerIndex)
    {
        this.playerIndex = playerIndex;
    }
}

public struct T5_PlayerSpawnEvent
{
    public PlayerIndex playerIndex;
    public GameObject playerAvatar;
    public bool respawning;

    public T5_PlayerSpawnEvent(PlayerIndex playerIndex, GameObject playerAvatar, bool respawning = false)
    {
        this.playerIndex = playerIndex;
        this.playerAvatar = playerAvatar;
        this.respawning = respawning;
    }
}
