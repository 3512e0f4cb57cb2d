/*
 * Destroys its own object after m_lifetime seconds and activates spawned after spawnTime seconds.
 * Both properties must be set before Start runs, such as right after Instantiate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class SpawnEffect : MonoBehaviour
    {
        [SerializeField] private float m_lifetime;

        public GameObject spawned { get; set; }
        public float spawnTime { get; set; }


        private IEnumerator Start()
        {
            Destroy(gameObject, m_lifetime);

            yield return new WaitForSeconds(spawnTime);

            spawned.SetActive(true);
        }
    }
}
