/*
 * Uses the SpawnPoints assigned in the Inspector directly as this spawner's pool.
 */
using UnityEngine;

namespace PrivateEye
{
    public class PointSpawner : Spawner
    {
        [SerializeField]
        private SpawnPoint[] m_SpawnPoints;        

        protected override void SetSpawnPoints()
        {
            m_spawnPoints = m_SpawnPoints;
        }
    }
}
