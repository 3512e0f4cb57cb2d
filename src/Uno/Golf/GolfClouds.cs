/*
 * Keeps spawning clouds under this transform without end. Each cloud comes from a random
 * blueprint, crosses from −m_edgeDistance to +m_edgeDistance on x at a random depth, and then
 * GolfCloudController moves it and removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
    /// <summary>
    /// Clouds!
    /// </summary>
    public class GolfClouds : MonoBehaviour
    {
        [SerializeField]
        float m_edgeDistance = 12.0f;
        [SerializeField]
        float m_depthDistance = 20.0f;
        [SerializeField]
        float m_maxSpawnTime = 3.0f;
        [SerializeField]
        float m_minTravelTime = 5.0f;
        [SerializeField]
        float m_maxTravelTime = 10.0f;
        [SerializeField]
        List<GameObject> m_cloudBlueprints =new List<GameObject>();

        void Start()
        {
            StartCoroutine(SpawnCloud());
        }

        private void OnDestroy()
        {
            StopCoroutine(SpawnCloud());
        }

        /// <summary>
        /// Spawn a cloud
        /// </summary>
        IEnumerator SpawnCloud()
        {
            // Waits between 0.25 s and m_maxSpawnTime before each spawn, so with the default of
            // 3.0 clouds appear every 0.25 to 3 s.
            yield return new WaitForSeconds(Random.Range(0.25f, m_maxSpawnTime));
            int blueIndex =Random.Range(0, m_cloudBlueprints.Count);
            // The chosen blueprint must carry a GolfCloudController, or SetupCloud below has
            // nothing to call.
            GolfCloudController go = Instantiate(m_cloudBlueprints[blueIndex], transform).GetComponent<GolfCloudController>();
            Vector3 startLoc = Vector3.zero;
            Vector3 endLoc = Vector3.zero;
            startLoc.x -= m_edgeDistance;
            endLoc.x += m_edgeDistance;
            startLoc.z += Random.Range(-m_depthDistance, m_depthDistance);
            // The end keeps the start's z, so with the defaults a cloud crosses from x = −12 to 12
            // at a z between −20 and 20.
            endLoc.z = startLoc.z;
            float travelTime = Random.Range(m_minTravelTime, m_maxTravelTime);

            go.SetupCloud(startLoc, endLoc, travelTime);
            // Starts the next wait-and-spawn as a new coroutine, so spawning repeats for the life
            // of this object.
            StartCoroutine(SpawnCloud());
        }

       

    }
}
