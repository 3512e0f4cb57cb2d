/*
 * Tracks the respawn-tagged objects whose triggers currently overlap this object's collider, and
 * finds the closest one by a linear scan.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Snow
{
    public class PlayerScanner : MonoBehaviour
    {
        private List<GameObject> m_gameObjects = new List<GameObject>();

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Respawn")
            {
                // Adds on every enter, so an object entering through two colliders is listed
                // twice; each exit removes one entry.
                m_gameObjects.Add(other.gameObject);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Respawn")
            {
                m_gameObjects.Remove(other.gameObject);
            }
        }

        /// <summary>
        /// Returns null when no respawn is in range; on equal distances, the earlier-listed object
        /// wins.
        /// </summary>
        public GameObject GetNearest()
        {
            GameObject nearest = null;
            float distance = float.MaxValue;

            for (int i = 0; i < m_gameObjects.Count; i++)
            {
                float current = Vector3.Distance(transform.position, m_gameObjects[i].transform.position);
                if (current < distance)
                {
                    nearest = m_gameObjects[i];
                    distance = current;
                }
            }

            return nearest;
        }
    }
}
