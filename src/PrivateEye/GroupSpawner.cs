/*
 * Merges the spawn points of all configured SpawnGroups into one array, in group order, which
 * becomes this spawner's pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace PrivateEye
{
    public class GroupSpawner : Spawner
    {
        [SerializeField]
        private SpawnGroup[] m_groups;

        protected override void SetSpawnPoints()
        {
            List<SpawnPoint> sp = new List<SpawnPoint>();
            for(int i = 0; i < m_groups.Length; i++)
            {
                sp.AddRange(m_groups[i].spawnPoints);
            }

            m_spawnPoints = sp.ToArray();
        }
    }
}
