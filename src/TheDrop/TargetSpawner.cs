/*
 * Spawns the entries of a spawn list one after another, each after its own delay, as children of
 * this object. Pausing stops the delay clock, and clearing m_IsActive ends the run before the next
 * spawn. Spline targets take their path from m_SplineList, which RegisterSplines must fill before
 * an entry that uses it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SplineKitPro;
using Uno;

namespace TheDrop
{
    public class TargetSpawner : MonoBehaviour
    {
        [SerializeField] public SpawnList m_SpawnList;
        [SerializeField] protected GameController m_GameController;
        /// <summary>
        /// Order of registration sets the index that an entry's m_SplineIndex selects.
        /// </summary>
        protected List<GameObject> m_SplineList = new List<GameObject>();

        protected float m_DelayTimer;
        public bool m_IsActive;

        bool paused = false;

        void Awake()
        {
            // Signals are subscribed in Awake and unsubscribed in OnDestroy, so pausing works even
            // before spawning starts.
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnPause()
        {
            paused = true;
        }

        void OnResume()
        {
            paused = false;
        }

        public void SpawnInit()
        {
            m_IsActive = true;
            StartCoroutine(cSpawn());
        }

        public void RegisterSplines(GameObject splinePrefab)
        {
            // Only direct children with an SKSpline are added; deeper descendants are not
            // searched.
            foreach (Transform child in splinePrefab.transform)
            {
                if (child.GetComponent<SKSpline>() != null)
                {
                    m_SplineList.Add(child.gameObject);
                }
            }
        }

        private IEnumerator cSpawn()
        {
            for (int i = 0; i < m_SpawnList.SpawnManifest.Count; i++)
            {
                int spawnIndex = i;
                SpawnObject currentSpawn = m_SpawnList.SpawnManifest[spawnIndex];
                // Offset moves along x and height along y from the spawner; z is always the
                // spawner's z.
                Vector3 spawnPos = new Vector3(transform.position.x + currentSpawn.m_Offset, transform.position.y + currentSpawn.m_Height, transform.position.z);
                Quaternion spawnRot = currentSpawn.m_Rotation;

                // Each delay counts from the previous spawn, not from the start of the list.
                float waitStartTime = Time.time;
                yield return new WaitUntil(() => {
                    if (paused)
                    {
                        // Moving the start time forward while paused means paused time does not
                        // count: a 2 second delay with 1 second paused spawns after 3 seconds.
                        waitStartTime += Time.deltaTime;
                        return false;
                    }
                    else
                    {
                        return Time.time - waitStartTime > currentSpawn.m_SpawnDelay;
                    }
                
                }); // yield before we spawn
                if (!m_IsActive) yield break;   // game over stops the spawning
                GameObject spawnTarg = Instantiate(currentSpawn.m_Prefab, spawnPos, spawnRot, transform);

                // Entries with help enabled need a HelpText on the spawned prefab.
                if (m_SpawnList.SpawnManifest[spawnIndex].m_UseHelp)
                {
                    spawnTarg.GetComponent<HelpText>().DisplayText(m_SpawnList.SpawnManifest[spawnIndex].m_HelpPrefab);
                }

                if (spawnTarg.GetComponent<Scroller>() != null)
                {
                    spawnTarg.GetComponent<Scroller>().m_ScrollSpeed = m_GameController.m_GlobalScrollSpeed;
                }

                if (spawnTarg.GetComponent<SKSplineAnimator>() != null)
                {
                    // The spline index must be within the list filled by RegisterSplines.
                    spawnTarg.GetComponent<SKSplineAnimator>().SplineGameObject = m_SplineList[m_SpawnList.SpawnManifest[spawnIndex].m_SplineIndex];
                    spawnTarg.GetComponent<SKSplineAnimator>().Run = true;
                }
            }
        }

    }
}
