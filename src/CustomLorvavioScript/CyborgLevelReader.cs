/*
 * Plays a CyborgLevelInfo at runtime: Start builds enemyGroup from the asset, and StartLevel runs
 * a coroutine that walks groups and enemies in order, waiting each delay, then instantiating the
 * prefab at its origin and aiming it at its destination. Pause signals set a flag that holds the
 * next spawn, and GameOver stops the coroutine. Spawners whose position matches an origin play
 * spawn particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;
using System;

namespace CustomLorvavioScript
{
    public class CyborgLevelReader : MonoBehaviour
    {
        public Action toCallAfterDone;
        public CyborgLevelInfo levelInfo;
        public CyborgDespawner[] spawnerPlaces;
        /// <summary>
        /// Walked by LevelProcess and filled in Start, so StartLevel has to run after Start.
        /// </summary>
        public SpawnableCyborgGroupEnemy[] enemyGroup;

        float currentTime = 0.0f;

        bool paused = false;

        private void Start()
        {
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
            SignalManager.Instance.SubscribeToSignal("GameOver", GameDone);

            // Fresh outer and inner arrays, so reordering enemyGroup's arrays leaves the asset's
            // arrays in their order.
            enemyGroup = new SpawnableCyborgGroupEnemy[levelInfo.itemsToSpawn.Length];

            for (int i = 0; i < levelInfo.itemsToSpawn.Length; i++)
            {
                enemyGroup[i].timeSpawning = levelInfo.itemsToSpawn[i].timeSpawning;
                enemyGroup[i].enemy = new SpawnableCyborgEnemy[levelInfo.itemsToSpawn[i].enemy.Length];
                for (int j = 0; j < levelInfo.itemsToSpawn[i].enemy.Length; j++)
                {
                    enemyGroup[i].enemy[j] = levelInfo.itemsToSpawn[i].enemy[j];
                }
            }
        }

        [ContextMenu("SortByTimeToSpawn")]
        public void SortByTimeToSpawn(SpawnableCyborgGroupEnemy enemyList)
        {
            Quick_Sort(enemyList, 0, enemyList.enemy.Length - 1);
        }

        /// <summary>
        /// Reorders arr.enemy over the inclusive range left..right in place by timeToSpawn,
        /// splitting around the first element's time and recursing on each side.
        /// </summary>
        static void Quick_Sort(SpawnableCyborgGroupEnemy arr, int left, int right)
        {
            if (left < right)
            {
                int pivot = Partition(arr, left, right);

                if (pivot > 1)
                {
                    Quick_Sort(arr, left, pivot - 1);
                }
                if (pivot + 1 < right)
                {
                    Quick_Sort(arr, pivot + 1, right);
                }
            }
        }

        static int Partition(SpawnableCyborgGroupEnemy arr, int left, int right)
        {
            // Left skips past smaller times, right skips past larger ones, and the pair where both
            // stop is swapped until the scans meet.
            float pivot = arr.enemy[left].timeToSpawn;
            while (true)
            {

                while (arr.enemy[left].timeToSpawn < pivot)
                {
                    left++;
                }

                while (arr.enemy[right].timeToSpawn > pivot)
                {
                    right--;
                }

                if (left < right)
                {
                    // Both stopped elements equal the pivot here, since left stops only at a time
                    // >= pivot and right at <= pivot; swapping them would leave both scans stuck.
                    if (arr.enemy[left].timeToSpawn == arr.enemy[right].timeToSpawn)
                    {
                        return right;
                    }

                    SpawnableCyborgEnemy temp = arr.enemy[left];
                    arr.enemy[left] = arr.enemy[right];
                    arr.enemy[right] = temp;
                }
                else
                {
                    return right;
                }
            }
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", GameDone);
        }

        void OnPause()
        {
            paused = true;
        }

        void OnResume()
        {
            paused = false;
        }


        [ContextMenu("StartLevel")]
        public void StartLevel()
        {
            StartCoroutine(LevelProcess());
        }

        void GameDone()
        {
            StopAllCoroutines();
        }

        IEnumerator LevelProcess()
        {
            for (int i = 0; i < enemyGroup.Length; i++)
            {
                // Delays accumulate in scaled time: e.g. a 2s group wait with enemies of 1s and
                // 0.5s spawns them 3s and 3.5s after the group begins.
                yield return new WaitForSeconds(enemyGroup[i].timeSpawning);
                for (int j = 0; j < enemyGroup[i].enemy.Length; j++)
                {
                    yield return new WaitForSeconds(enemyGroup[i].enemy[j].timeToSpawn);

                    // Checked only after the delay, so a pause holds the next spawn until unpause
                    // without restarting its wait.
                    if (paused != false)
                    {
                        yield return new WaitWhile(new Func<bool>(() =>
                        {
                            return paused;
                        }));
                    }

                    GameObject obj = Instantiate(enemyGroup[i].enemy[j].spawningObject, enemyGroup[i].enemy[j].spawnOrigin, Quaternion.identity);
                    var enemyT = obj.GetComponent<CyborgEnemy>();

                    // Prefabs lacking CyborgEnemy still spawn, but get no speed or objective and
                    // trigger no particles.
                    if (enemyT != null)
                    {
                        enemyT.speed = enemyGroup[i].enemy[j].speedMovement ;
                        enemyT.objective = enemyGroup[i].enemy[j].spawnDestination;
                        SpawnParticlesAt(enemyGroup[i].enemy[j].spawnOrigin);
                    }
                }
            }
        }

        void SpawnParticlesAt(Vector3 origin)
        {
            for (int i = 0; i < spawnerPlaces.Length; i++)
            {
                // Unity's Vector3 == compares within a small tolerance; every matching spawner
                // plays, not just the first.
                if(spawnerPlaces[i].position == origin)
                {
                    spawnerPlaces[i].PlayParticles(CyborgDespawner.ParticleTypes.Spawn);
                }
            }
        }

    }

   
}
