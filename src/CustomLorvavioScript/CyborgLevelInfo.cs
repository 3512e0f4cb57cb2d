/*
 * Holds a level's spawn data as an editor asset: ordered enemy groups, plus defaults and endpoint
 * pairs used to generate new groups from the Inspector context menu. Each wave generator grows
 * itemsToSpawn by one group of waveDefaultSize enemies that share defaultTimer, defaultSpeed and
 * defaultPrefab; the two differ only in how endpoints are picked from vectors. The remaining
 * commands log non-default enemies or insert an empty group at operatingOn. CyborgLevelReader
 * reads itemsToSpawn when it starts.
 */
using UnityEngine;


namespace CustomLorvavioScript
{
    [CreateAssetMenu(fileName = "CyborgLevelInfo", menuName = "CyborgIntruders/CyborgLevelInfo", order = 1)]
    public class CyborgLevelInfo : ScriptableObject
    {
        /// <summary>
        /// Ordered groups; each group's timeSpawning and each enemy's timeToSpawn are waits the
        /// reader applies one after another, not absolute times.
        /// </summary>
        public SpawnableCyborgGroupEnemy[] itemsToSpawn;
        /// <summary>
        /// Endpoint pairs for generated waves; either end can become the spawn origin, so a wave of
        /// nonzero size needs at least one pair here.
        /// </summary>
        public VectorPair[] vectors;

        public int waveDefaultSize;

        public float defaultTimer;
        public float defaultSpeed;

        public GameObject defaultPrefab;
        public int operatingOn;

        [ContextMenu("Add Random Wave")]
        public void AddRandomWave()
        {
            // Arrays can't grow, so a one-longer array is built, the existing groups are carried
            // over and the new group goes in the last slot.
            SpawnableCyborgGroupEnemy[] newEnemyList = new SpawnableCyborgGroupEnemy[itemsToSpawn.Length + 1];
            
            for (int i = 0; i < itemsToSpawn.Length; i++)
            {
                newEnemyList[i] = itemsToSpawn[i];
            }

            newEnemyList[itemsToSpawn.Length].timeSpawning = defaultTimer;
            newEnemyList[itemsToSpawn.Length].enemy = new SpawnableCyborgEnemy[waveDefaultSize];

            // Integer Range excludes its max, so rnd is a valid index; it is drawn once, so the
            // whole wave uses the same pair.
            int rnd = Random.Range(0, vectors.Length);

            for (int i = 0; i < waveDefaultSize; i++)
            {
                // Float Range includes 10, so the cast gives 0..10; even sends the enemy from 'to'
                // towards 'from', odd the reverse. E.g. 3.7 becomes 3, odd, so origin is 'from'.
                if (((int)Random.Range(0f, 10f) % 2) == 0)
                {
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnDestination = vectors[rnd].from;
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnOrigin = vectors[rnd].to;
                }
                else
                {
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnDestination = vectors[rnd].to;
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnOrigin = vectors[rnd].from;
                }            
                newEnemyList[itemsToSpawn.Length].enemy[i].timeToSpawn = defaultTimer;
                newEnemyList[itemsToSpawn.Length].enemy[i].spawningObject = defaultPrefab;
                newEnemyList[itemsToSpawn.Length].enemy[i].speedMovement = defaultSpeed;


            }
            itemsToSpawn = newEnemyList;
        }

        [ContextMenu("Add Random Wave Chaos")]
        public void AddRandomWaveChaos()
        {

            SpawnableCyborgGroupEnemy[] newEnemyList = new SpawnableCyborgGroupEnemy[itemsToSpawn.Length + 1];

            for (int i = 0; i < itemsToSpawn.Length; i++)
            {
                newEnemyList[i] = itemsToSpawn[i];
            }

            newEnemyList[itemsToSpawn.Length].timeSpawning = defaultTimer;
            newEnemyList[itemsToSpawn.Length].enemy = new SpawnableCyborgEnemy[waveDefaultSize];

            for (int i = 0; i < waveDefaultSize; i++)
            {

                // Unlike AddRandomWave, a new pair is drawn for each enemy, so one wave can arrive
                // from several directions.
                int rnd = Random.Range(0, vectors.Length);

                if (((int)Random.Range(0f, 10f) % 2) == 0)
                {
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnDestination = vectors[rnd].from;
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnOrigin = vectors[rnd].to;
                }
                else
                {
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnDestination = vectors[rnd].to;
                    newEnemyList[itemsToSpawn.Length].enemy[i].spawnOrigin = vectors[rnd].from;
                }
                newEnemyList[itemsToSpawn.Length].enemy[i].timeToSpawn = defaultTimer;
                newEnemyList[itemsToSpawn.Length].enemy[i].spawningObject = defaultPrefab;
                newEnemyList[itemsToSpawn.Length].enemy[i].speedMovement = defaultSpeed;


            }
            itemsToSpawn = newEnemyList;
        }


        [ContextMenu("Get All Non Standart Enemies")]
        public void GetAllNonStandartEnemies()
        {
            // Logs "[group][enemy]" indices, e.g. "[2][0]", for each enemy whose prefab is not
            // defaultPrefab.
            for(int i = 0; i< itemsToSpawn.Length;i++)
            {
                for(int j = 0; j < itemsToSpawn[i].enemy.Length;j++)
                {
                    if(itemsToSpawn[i].enemy[j].spawningObject != defaultPrefab)
                    {
                        Debug.Log("[" + i + "][" + j + "]");
                    }
                }
            }
        }

        [ContextMenu("MoveAllEnemiesOneStep")]
        public void MoveAllEnemiesOneStep()
        {
            // step is the write index into the new array; it runs one ahead of i after the empty
            // group is inserted.
            int step = 0;
            SpawnableCyborgGroupEnemy[] newCyborgEnemy = new SpawnableCyborgGroupEnemy[itemsToSpawn.Length + 1];
            for (int i = 0; i < itemsToSpawn.Length; i++)
            {
                // E.g. three groups with operatingOn 1 give old0, empty, old1, old2. If
                // operatingOn is outside 0..Length-1 nothing is inserted and the extra last slot
                // keeps its default value.
                if (i == operatingOn)
                {
                    newCyborgEnemy[step].enemy = new SpawnableCyborgEnemy[0];
                    step++;
                }

                newCyborgEnemy[step] = itemsToSpawn[i];
                step++;
            }

            itemsToSpawn = newCyborgEnemy;

        }
    }
}
