/*
 * Chooses the spawn points a group offers. In Awake it gathers the SpawnPoints below it, and when
 * there are more than m_maxSpawns it keeps m_maxSpawns of them, picked by index through a
 * RandomSampler.
 */
using UnityEngine;

namespace PrivateEye
{
    public class SpawnGroup : MonoBehaviour
    {
        [SerializeField]
        private int m_maxSpawns;

        private SpawnPoint[] m_spawnPoints;

        public SpawnPoint[] spawnPoints => m_spawnPoints;

        private void Awake()
        {
            SpawnPoint[] children = GetComponentsInChildren<SpawnPoint>();
            if (m_maxSpawns < children.Length)
            {
                m_spawnPoints = new SpawnPoint[m_maxSpawns];
                Framework.RandomSampler sampler = new Framework.RandomSampler(0, children.Length);
                for (int i = 0; i < m_maxSpawns; i++)
                    m_spawnPoints[i] = children[sampler.Next()];
            }
            else
            {
                // When m_maxSpawns is at or above the child count, every child is used.
                m_spawnPoints = children;
            }
        }
    }
}
