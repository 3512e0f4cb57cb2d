/*
 * At start, spawns a SpawnEffect at this object's pose, hands it this object and the appear delay,
 * then deactivates this object.
 */
using UnityEngine;

namespace Uno {
    public class PlaySpawnEffect : MonoBehaviour {
        [SerializeField] SpawnEffect m_spawnEffect;
        [SerializeField] float m_appearDelay;


        void Start() {
            SpawnEffect puff = Instantiate(m_spawnEffect, transform.position, transform.rotation);

            puff.spawned = gameObject;
            puff.spawnTime = m_appearDelay;

            gameObject.SetActive(false);
        }
    }
}
