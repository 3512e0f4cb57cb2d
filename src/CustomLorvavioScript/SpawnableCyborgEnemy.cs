using UnityEngine;

namespace CustomLorvavioScript
{
    /// <summary>
    /// One enemy of a wave: where it spawns, where it walks, when, what and how fast.
    /// </summary>
    [System.Serializable]
    public struct SpawnableCyborgEnemy
    {
        public Vector3 spawnOrigin;
        public Vector3 spawnDestination;
        public float timeToSpawn;
        public GameObject spawningObject;
        public float speedMovement;
    }

    /// <summary>
    /// A wave of enemies and the time it starts spawning.
    /// </summary>
    [System.Serializable]
    public struct SpawnableCyborgGroupEnemy
    {
        public float timeSpawning;
        public SpawnableCyborgEnemy[] enemy;
    }

    /// <summary>
    /// The two ends of a lane.
    /// </summary>
    [System.Serializable]
    public struct VectorPair
    {
        public Vector3 from;
        public Vector3 to;
    }
}
