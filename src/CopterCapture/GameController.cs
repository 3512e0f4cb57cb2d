/*
 * Runs a single-copter round. One frame after Awake it readies the copter, opens doors A, B and C,
 * and waits for the StartGame signal. StartFlow then sets m_GameTime, spawns a first batch of
 * pickups and lets Update call GameFlow every frame. GameFlow tops up pickups on a fixed interval.
 * Once the door timer passes its limit, it switches once to an end phase that closes the three
 * doors, opens the center one, turns the light red and plays the end-game sounds.
 */
namespace CopterCapture
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using MixCast;
    using MixCast.Extensions;
    using MixCast.Core;
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class GameController : MonoBehaviour
    {
        [SerializeField] protected GameObject m_DoorA;
        [SerializeField] protected GameObject m_DoorB;
        [SerializeField] protected GameObject m_DoorC;
        [SerializeField] protected GameObject m_DoorCenter;

        [SerializeField] protected CopterController m_Copter;

        [SerializeField] protected GameObject m_PushPop;

        [SerializeField] protected AudioSource m_GrinderAudio;

        [SerializeField] protected AudioClip m_EndGameClip;

        /// <summary>
        /// Holds every pickup spawned by this controller; GameFlow uses its Count against the cap
        /// of 25.
        /// </summary>
        protected List<GameObject> PushPops = new List<GameObject>();
        [SerializeField] protected List<Transform> SpawnLocs = new List<Transform>();

        [SerializeField] protected Light m_Light;

        protected float m_SpawnTimer;
        protected float m_DoorTimer;

        protected bool m_UseDoorTimer = true;
        protected AudioSource m_Audio;

        protected bool m_EndGame;

        protected bool m_GameTime;

        private void Awake()
        {
            StartCoroutine(cSafeStart());
        }

        private void Start()
        {
            m_Audio = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Yielding null defers Startup to the next frame, after Start on this object has already
        /// cached m_Audio.
        /// </summary>
        private IEnumerator cSafeStart()
        {
            yield return null;
            Startup();
        }

        void Startup()
        {
            CastARSetup();
            m_Copter.Startup();
            OpenDoors(m_DoorA);
            OpenDoors(m_DoorB);
            OpenDoors(m_DoorC);
            SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
        }

        void StartFlow()
        {
            m_GameTime = true;
            m_Copter.GameReady();
            SignalManager.Instance.EmitSignal("StartTimer");
            // Spawns eight pickups at random spawn locations; each location is picked
            // independently, so two pickups can share one.
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
            SpawnPushPop();
        }

        private void Update()
        {
            if (m_GameTime)
                GameFlow();
        }

        void OpenDoors(GameObject door)
        {
            door.GetComponent<DoorOpener>().OpenDoors();
        }

        void CloseDoors(GameObject door)
        {
            door.GetComponent<DoorOpener>().CloseDoors();
        }

        void SpawnPushPop()
        {
            // The integer Random.Range excludes the upper bound, so any index from 0 to Count - 1
            // can be chosen. An empty SpawnLocs list throws here.
            Transform spawn = SpawnLocs[UnityEngine.Random.Range(0, SpawnLocs.Count)];
            GameObject pop = Instantiate(m_PushPop, spawn.position, spawn.rotation);
            PushPops.Add(pop);
        }
        void CastARSetup()
        {
        }

        /// <summary>
        /// Have a spawn timer, if pop count is less than x, spawn another, door timer opens doors, kills copter, then copter spins angrily in center
        /// </summary>
        void GameFlow()
        {
            //Doors are open and copter is free, run doortimer
            m_SpawnTimer += Time.deltaTime;

            // The door timer only advances while GameFlow runs, which starts at StartGame. It
            // stops for good once the end phase sets m_UseDoorTimer to false.
            if (m_UseDoorTimer)
                m_DoorTimer += Time.deltaTime;

            // One pickup every 5 seconds while fewer than 25 have been spawned. The 8 from
            // StartFlow count toward that limit, so at most 17 more come.
            if (m_SpawnTimer >= 5f && PushPops.Count < 25)
            {
                SpawnPushPop();
                m_SpawnTimer = 0;
            }

            //Doors Auto open after some time
            if (m_DoorTimer >= 80f && !m_EndGame)
            {
                //Play Siren
                m_EndGame = true;
                // m_EndGame makes this block run only once, 80 seconds of game time after
                // StartGame.
                m_Audio.clip = m_EndGameClip;
                m_Audio.Play();
                m_Light.color = Color.red;
                m_UseDoorTimer = false;
                CloseDoors(m_DoorA);
                CloseDoors(m_DoorB);
                CloseDoors(m_DoorC);
                OpenDoors(m_DoorCenter);
                m_Copter.MakeMad();
                m_GrinderAudio.Play();
            }
        }
    }
}
