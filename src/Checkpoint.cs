/*
 * When a player's collider enters this trigger, the assigned SpawnPoint becomes that player's
 * spawn point; other colliders are ignored.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public SpawnPoint m_SpawnPoint;

    void OnTriggerEnter(Collider c)
    {
        PlayerController pc = PlayerController.Fetch(c.gameObject);
        if (pc == null)
            return;
        
        pc.SetSpawnPoint(m_SpawnPoint);
    }
}
