/*
 * Base for the components that place photo targets. Start picks a target count, asks the subclass
 * for its spawn points, and spawns that many selected prefabs at sampled points. Levels later hand
 * out these pre-spawned targets through GetNewTarget, and MetaSpawner claims unused points through
 * GetOpenSpawnPoint.
 */
using System.Linq;
using UnityEngine;
using Framework;
using DG.Tweening;

namespace PrivateEye
{
    public abstract class Spawner : MonoBehaviour
    {
        [SerializeField]
        protected RandomObjectSelector m_selection;

        [SerializeField]
        protected int m_minSpawns;
        [SerializeField]
        protected int m_maxSpawns;

        protected SpawnPoint[] m_spawnPoints;
        protected PhotoTarget[] m_targets;

        protected RandomSampler m_targetIndices;
        protected RandomSampler m_spawnIndices;

        protected abstract void SetSpawnPoints();

        public int remaining { get; protected set; }

        protected void Start()
        {
            // Random.Range with ints excludes the maximum, so min 2 and max 5 gives 2, 3 or 4
            // targets.
            remaining = Random.Range(m_minSpawns, m_maxSpawns);
            m_targets = new PhotoTarget[remaining];
            m_targetIndices = new RandomSampler(0, m_targets.Length);
            // remaining must be set before this call because MetaSpawner sizes its points from it,
            // and the spawn-index sampler needs the resulting array length.
            SetSpawnPoints();
            m_spawnIndices = new RandomSampler(0, m_spawnPoints.Length);
            SpawnAll();
        }

        protected void SpawnAll()
        {
            for (int i = 0; i < remaining; i++)
            {
                PhotoTarget target = m_spawnPoints[m_spawnIndices.Next()].Spawn(m_selection.Select()).GetComponent<PhotoTarget>();
                m_targets[i] = target;
            }
        }

        public SpawnPoint GetOpenSpawnPoint()
        {
            // Draws from the same sampler SpawnAll used, so it returns only points that SpawnAll
            // left unused.
            if (m_spawnIndices.sizeRemaining > 0) return m_spawnPoints[m_spawnIndices.Next()];
            return null;
        }

        public PhotoTarget GetNewTarget()
        {
            remaining--;
            return m_targets[m_targetIndices.Next()];
        }
    }
}
