/*
 * Delays the start of an object. Start switches off the listed child objects, behaviours and
 * colliders and spawns an effect at this pose. After m_spawnTime seconds it switches them back on
 * and sets initialized, which other code can read to know the delay is over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Uno
{
    public class SpawnedObject : MonoBehaviour
    {
        [SerializeField] private GameObject m_spawnEffect;
        [SerializeField] private float m_spawnTime;

        [SerializeField] private MonoBehaviour[] m_toggledBehaviours;
        [SerializeField] private Collider[] m_colliders;
        [SerializeField] private Transform[] m_toggledObjects;

        public bool initialized { get; private set; }
        

        private IEnumerator Start()
        {
            SetActive(false);

            Instantiate(m_spawnEffect, transform.position, transform.rotation);

            yield return new WaitForSeconds(m_spawnTime);
            SetActive(true);

            initialized = true;
        }

        /// <summary>
        /// Toggles only the listed items, not this GameObject, so the root stays active and the
        /// Start coroutine keeps running through the wait.
        /// </summary>
        private void SetActive(bool isActive)
        {
            foreach (Transform t in m_toggledObjects)
            {
                t.gameObject.SetActive(isActive);
            }
            foreach (MonoBehaviour m in m_toggledBehaviours)
            {
                m.enabled = isActive;
            }
            foreach (Collider c in m_colliders)
            {
                c.enabled = isActive;
            }
        }
    }
}
