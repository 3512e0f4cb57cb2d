/*
 * Watches Tilt Five connections every frame and turns changes into signals. For each player up to
 * the lobby's count, clamped to the manager's supported count, the dictionary keeps the last known
 * state. A switch to connected records the player and emits T5AllPlayersConnected if every counted
 * player is now connected. A switch away from a recorded connected state emits
 * T5PlayerDisconnected for that player. A player who was never seen connected sends no disconnect
 * signal.
 */
using System.Collections.Generic;
using TiltFive;
using UnityEngine;


public class MultiglassesMonitor : MonoBehaviour
{
    public TiltFive.TiltFiveManager2 TiltFiveManager2;

    private Dictionary<PlayerIndex, bool> playerConnectionStatus = new Dictionary<PlayerIndex, bool>();

    void Update()
    {
        if (TiltFiveManager2 == null)
        {
            return;
        }

        // The clamp keeps the count between one and the supported count. For example, a lobby
        // count of 4 with 2 supported checks two players, and a count of 0 still checks player
        // One.
        PlayerIndex desiredCount = (PlayerIndex)Mathf.Clamp(MultiglassesLobby.desiredPlayerCount, (uint)PlayerIndex.One, TiltFiveManager2.supportedPlayerCount);
        for (PlayerIndex player = PlayerIndex.One; player <= desiredCount; player++)
        {
            bool wandConnected = false;
            if (Player.IsConnected(player) && Wand.TryCheckConnected(out wandConnected, player, ControllerIndex.Right) && wandConnected)
            {
                bool wasConnected;
                // Only the change into the connected state acts, so a player who stays connected
                // causes no repeated signals.
                if (!playerConnectionStatus.TryGetValue(player, out wasConnected) || !wasConnected)
                {
                    playerConnectionStatus[player] = true;
                    if (VerifyEveryPlayerConnected(TiltFiveManager2.supportedPlayerCount))
                    {
                        // This is emitted each time the set becomes complete, so a player who
                        // reconnects after a drop triggers it again.
                        Uno.SignalManager.Instance.EmitSignal("T5AllPlayersConnected");
                    }
                }
            }
            else
            {
                bool wasConnected;
                if (playerConnectionStatus.TryGetValue(player, out wasConnected) && wasConnected)
                {
                    playerConnectionStatus[player] = false;
                    Uno.SignalManager.Instance.EmitSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", new T5_DisconnectionEvent(player));
                }
            }
        }
    }

    /// <summary>
    /// Returns true only if every player from One to the clamped count is recorded as connected. A
    /// missing entry counts as disconnected.
    /// </summary>
    private bool VerifyEveryPlayerConnected(uint supportedPlayerCount)
    {
        for (PlayerIndex i = PlayerIndex.One; i <= (PlayerIndex)Mathf.Clamp(MultiglassesLobby.desiredPlayerCount, (uint)PlayerIndex.One, supportedPlayerCount); i++)
        {
            bool connectionStatus;
            if (!playerConnectionStatus.TryGetValue(i, out connectionStatus) || !connectionStatus)
            {
                return false;
            }
        }
        return true;
    }
}
