using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A marble player's spawn point: queued spawns are instantiated here one per frame, and each
/// caller is told what was spawned.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public delegate void SpawnCallback(GameObject spawnedObject, object userData);

    // 0-based index of the player this point belongs to.
    public int m_PlayerIndex;

    private readonly Queue<KeyValuePair<GameObject, KeyValuePair<SpawnCallback, object>>> m_Queue = new Queue<KeyValuePair<GameObject, KeyValuePair<SpawnCallback, object>>>();

    public void QueueSpawn(GameObject prefab, SpawnCallback callback, object userData)
    {
        m_Queue.Enqueue(new KeyValuePair<GameObject, KeyValuePair<SpawnCallback, object>>(prefab, new KeyValuePair<SpawnCallback, object>(callback, userData)));
    }

    void Update()
    {
        if (m_Queue.Count == 0)
        {
            return;
        }
        var entry = m_Queue.Dequeue();
        GameObject spawned = Instantiate(entry.Key, transform.position, transform.rotation);
        if (entry.Value.Key != null)
        {
            entry.Value.Key(spawned, entry.Value.Value);
        }
    }
}
