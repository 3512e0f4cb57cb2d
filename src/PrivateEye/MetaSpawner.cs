using UnityEngine;

namespace PrivateEye
{
    /// <summary>
    /// Borrows free spawn points from other spawners, choosing the starting spawner at random for
    /// each target.
    /// </summary>
    public class MetaSpawner : Spawner
    {
        [SerializeField]
        private Spawner[] m_spawners;

        private System.Collections.IEnumerator Start()
        {
            yield return null;// required since Spawners find their spawnPoints in Start() per the polymorphic definition.
            // base.Start sets remaining before calling SetSpawnPoints, so the array size below is
            // already known.
            base.Start();
        }

        protected override void SetSpawnPoints()
        {
            m_spawnPoints = new SpawnPoint[remaining];
            for(int i = 0; i < remaining; i++)
            {
                SpawnPoint spawnPoint = null;
                int spawnerStart = Random.Range(0, m_spawners.Length);
                for (int j = 0; j < m_spawners.Length; j++)
                {
                    int spawnerIndex = (spawnerStart + j) % m_spawners.Length;
                    spawnPoint = m_spawners[spawnerIndex].GetOpenSpawnPoint();

                    if (spawnPoint) break;
                }

                // On failure the remaining slots stay null, and SpawnAll would then fail on them.
                if(spawnPoint)
                {
                    m_spawnPoints[i] = spawnPoint;
                }
                else
                {
                    return; //fail. shouldn't happen, and instead should be caught when parsing the manager data.
                }
            }
        }

    }
}
