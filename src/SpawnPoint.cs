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

    private struct QueuedSpawn
    {
        public GameObject prefab;
        public SpawnCallback callback;
        public object userData;
    }

    private readonly Queue<QueuedSpawn> m_Queue = new Queue<QueuedSpawn>();

    public void QueueSpawn(GameObject prefab, SpawnCallback callback, object userData)
    {
        m_Queue.Enqueue(new QueuedSpawn { prefab = prefab, callback = callback, userData = userData });
    }

    void Update()
    {
        if (m_Queue.Count == 0)
        {
            return;
        }
        QueuedSpawn entry = m_Queue.Dequeue();
        GameObject spawned = Instantiate(entry.prefab, transform.position, transform.rotation);
        if (entry.callback != null)
        {
            entry.callback(spawned, entry.userData);
        }
    }
}
