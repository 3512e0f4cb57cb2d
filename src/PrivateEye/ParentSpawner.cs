/*
 * Uses every SpawnPoint on this object or below it as the spawner's pool.
 */
using UnityEngine;

namespace PrivateEye
{
    public class ParentSpawner : Spawner
    {
        protected override void SetSpawnPoints()
        {
            m_spawnPoints = GetComponentsInChildren<SpawnPoint>();
        }
    }
}
