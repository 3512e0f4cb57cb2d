using UnityEngine;
using Uno;
using TiltFive;

/// <summary>
/// Keeps this object positioned over the avatar of the configured player once that player has spawned.
/// </summary>

public class boardfollow : MonoBehaviour
{

    [SerializeField] PlayerIndex playerIndex = PlayerIndex.One;
    public Vector3 followOffset = Vector3.zero;

    GameObject player;

    void Awake()
    {
        // Subscribed in Awake and released in OnDestroy, so the handler is tied to this object's
        // whole lifetime.
        SignalManager.Instance.SubscribeToSignal<T5_PlayerSpawnEvent>("T5PlayerSpawnEvent", OnPlayerSpawned);
    }
    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<T5_PlayerSpawnEvent>("T5PlayerSpawnEvent", OnPlayerSpawned);
    }

    void OnPlayerSpawned(T5_PlayerSpawnEvent t5_PlayerSpawnEvent)
    {
        // Spawn events for other players are ignored; a later spawn for the same index replaces
        // the followed avatar.
        if (t5_PlayerSpawnEvent.playerIndex == playerIndex) {
            player = t5_PlayerSpawnEvent.playerAvatar;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves until the matching player has spawned; a destroyed avatar also compares
        // equal to null here.
        if (player == null) {
            return;
        }
        transform.position = player.transform.position + followOffset;
    }
}
