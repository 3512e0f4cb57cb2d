/*
 * Runs a bomb round around one copter and a center door. Start gathers bomb spawn points and pop
 * targets from the children of two groups, and one frame after Awake the copter is readied and the
 * StartGame and GameOver signals are subscribed. Once started, Update calls GameFlow, which opens
 * the door while the copter is captured, closes it after a delay, and spawns bombs at a rate that
 * speeds up over time. On GameOver, play stops and every pop left in Pops is removed one at a time
 * with a points popup.
 */
namespace CopterCapture
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class GameControllerVariantA : MonoBehaviour
    {
        [SerializeField] protected float m_SpawnDelay = 5;

        [SerializeField] protected DoorOpener m_DoorCenter;

        [SerializeField] protected CopterController m_Copter;

        [SerializeField] protected GameObject m_PushPop;
        [SerializeField] protected GameObject m_Bomb;

        [SerializeField] protected Transform m_BombSpawnGroup;
        [SerializeField] protected Transform m_PopSpawnGroup;

        [SerializeField] protected Uno.PointsText m_PointsTextPrefab;

        protected List<GameObject> PushPops = new List<GameObject>();
        protected List<GameObject> Bombs = new List<GameObject>();
        [SerializeField] protected List<Transform> SpawnLocs = new List<Transform>();
        protected List<Transform> BombLocs = new List<Transform>();

        /// <summary>
        /// Pop targets still standing; RemovePop takes them out so the end bonus only scores what
        /// remains.
        /// </summary>
        protected List<Transform> Pops = new List<Transform>();

        [SerializeField] protected Light m_Light;

        protected float m_SpawnTimer;
        protected float m_DoorTimer;
        protected float m_GameTimer;
        protected float m_DelayTimer;

        protected bool m_UseDoorTimer = true;

        protected AudioSource m_Audio;

        protected bool m_EndGame;

        protected bool m_GameTime;
        protected bool m_DoorOpen;
        protected bool m_DoubleBomb;

        public bool m_BombCaptured;

        private void Awake()
        {
            StartCoroutine(cSafeStart());
        }

        private void Start()
        {
            m_Audio = GetComponent<AudioSource>();
            // Only direct children of each group are collected, in hierarchy order.
            foreach (Transform tf in m_BombSpawnGroup)
                BombLocs.Add(tf.transform);

            foreach (Transform child in m_PopSpawnGroup)
                Pops.Add(child);
        }

        private IEnumerator cSafeStart()
        {
            yield return null;
            Startup();
        }

        void Startup()
        {
            m_Copter.Startup();
            SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.SubscribeToSignal("GameOver", EndBonus);
        }
        private void OnDestroy()
        {
            Uno.SignalManager.Instance.UnsubscribeToSignal("StartGame", StartFlow);
            Uno.SignalManager.Instance.UnsubscribeToSignal("GameOver", EndBonus);
        }

        void StartFlow()
        {
            m_GameTime = true;
            m_Copter.GameReady();
            SignalManager.Instance.EmitSignal("StartTimer");
            SpawnBomb();
        }

        private void Update()
        {
            if (m_GameTime)

                GameFlow();
        }

        /// <summary>
        /// Have a spawn timer, if pop count is less than x, spawn another, door timer opens doors, kills copter, then copter spins angrily in center
        /// </summary>
        void GameFlow()
        {
            // All three timers advance only between StartGame and GameOver, since Update calls
            // GameFlow only while m_GameTime is set.
            m_SpawnTimer += Time.deltaTime;
            m_DelayTimer += Time.deltaTime;
            m_GameTimer += Time.deltaTime;

            //Get door opening
            DoorHandler();

            if (m_DelayTimer >= 10)
            {
                // Every 10 seconds the spawn interval drops by 0.5 while it is above 0.5, so it
                // never reaches 0. Starting at 5, it settles at 0.5 after 90 seconds.
                if (m_SpawnDelay > 0.5f)
                    m_SpawnDelay -= 0.5f;
                m_DelayTimer = 0;

                // Every 10 seconds, once 30 seconds of game time have passed, a coin flip adds one
                // bomb on top of the regular spawn.
                if (UnityEngine.Random.Range(0f, 1f) >= 0.5f && m_GameTimer >= 30)
                {
                    SpawnBomb();
                }
            }


            // With the starting delay of 5, bombs come every 5 seconds, later every 0.5 seconds at
            // the floor. The timer resets to zero rather than subtracting, so leftover time is
            // dropped.
            if (m_SpawnTimer >= m_SpawnDelay)
            {
                SpawnBomb();
                m_SpawnTimer = 0;
            }
        }

        void DoorHandler()
        {
            // The door opens on the first frame the copter is captured, and the close countdown
            // restarts from zero. After release, the door closes once 6 seconds have built up
            // while uncaptured.
            if (m_Copter.m_Captured && !m_DoorOpen)
            {
                m_DoorOpen = true;
                m_DoorTimer = 0;
                m_DoorCenter.OpenDoors();
            }
            else if (m_DoorOpen && !m_Copter.m_Captured)
            {
                m_DoorTimer += Time.deltaTime;
                if (m_DoorTimer >= 6)
                {
                    CloseDoors();
                }
            }
        }

        public void CloseDoors()
        {
            m_DoorCenter.CloseDoors();
            m_DoorOpen = false;
        }

        void SpawnBomb()
        {
            Transform spawn = BombLocs[UnityEngine.Random.Range(0, BombLocs.Count)];
            Instantiate(m_Bomb, spawn.position, spawn.rotation);
        }
        void SpawnPushPop()
        {
            Transform spawn = SpawnLocs[UnityEngine.Random.Range(0, SpawnLocs.Count)];
            GameObject pop = Instantiate(m_PushPop, spawn.position, spawn.rotation);
            PushPops.Add(pop);
        }

        public void RemovePop(Transform pop)
        {
            Pops.Remove(pop);
        }

        void EndBonus()
        {
            StartCoroutine(cEndBonus());
            // Clearing m_GameTime stops GameFlow, so no more bombs spawn during the bonus.
            m_GameTime = false;
        }

        IEnumerator cEndBonus()
        {
            // Each remaining pop gives a 50-point popup and is destroyed 0.2 seconds later, one
            // pop every 0.2 seconds; with 10 pops the bonus lasts about 2 seconds.
            foreach (Transform pop in Pops)
            {
                PointsText(50);
                Destroy(pop.gameObject, 0.2f);
                yield return new WaitForSeconds(0.2f);
            }
        }

        void PointsText(int points)
        {
            // The popup appears at this controller's position, not at the pop's, with no rotation.
            var text = Instantiate(m_PointsTextPrefab, this.transform.position, Quaternion.Euler(0, 0, 0));
            text.Points = points;
        }
    }
}
