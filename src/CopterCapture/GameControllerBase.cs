/*
 * Runs the two-player wave game. Awake starts a coroutine that, one frame later, hands the
 * WaveManifest to the TileController and NavController, copies its bomb setting, and subscribes to
 * the FadeInComplete, StartGame and GameOver signals. StartGame readies both copters and calls
 * RefreshPlaySpace, which advances the wave index and rebuilds the arena from that wave's entry:
 * it clears tiles, resets nav points, picks new tiles and resets the pickup spawner. Update moves
 * through waves, first on explosion goals and later on a 15-second timer, and skips everything
 * while paused.
 */
namespace CopterCapture
{
    using System.Collections;
    using System.Collections.Generic;
    using MixCast;
    using MixCast.Extensions;
    using MixCast.Core;
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class GameControllerBase : MonoBehaviour
    {
        [SerializeField] protected DoorOpener m_Door;
        [SerializeField] protected CopterController m_Copter;
        [SerializeField] protected CopterController m_CopterPly2;

        [SerializeField] protected PushPopSpawner m_PopSpawner;

        [SerializeField] protected WaveManifest m_WaveManifest;

        [SerializeField] protected NavController m_NavController;

        [SerializeField] string m_assetBundle;

        public GameObject instructions;

        public bool m_SpawnBombs = true;
        protected TileController m_TileController;
        public global::Timer m_GameTimer;

        [HideInInspector]
        public int m_SpawnCounter = 0;

        protected bool m_GameTime;
        protected bool m_MidBanter;

        /// <summary>
        /// Starts at -1 so the first RefreshPlaySpace, called from StartFlow, moves to wave 0.
        /// </summary>
        protected int m_Wave = -1;
        /// <summary>
        /// Explosion count that must be passed before the next refresh; it is raised by 6 each time
        /// it is passed.
        /// </summary>
        protected int m_Goal = 4;

        protected float m_RefreshWaveSpaceTimer = 0;
        [HideInInspector]
        public bool m_FlipInProgress = false;

        private bool paused;

        public bool IsGameRunning { get { return m_GameTime; } }

        private void Awake()
        {
            StartCoroutine(cSafeStart());
        }

        private void Start()
        {
            m_TileController = GetComponent<TileController>();
            StartCoroutine(DelayedFade());
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        IEnumerator DelayedFade()
        {
            yield return new WaitForSeconds(0.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }

        private IEnumerator cSafeStart()
        {
            // One frame of delay, so Start has already cached m_TileController and registered the
            // pause handlers before Startup runs.
            yield return null;
            //Need to set wave manifest before starting the tile controller
            GetComponent<TileController>().SetWaveManifest(m_WaveManifest);
            m_NavController.SetWaveManifest(m_WaveManifest);
            // The manifest's value overrides whatever m_SpawnBombs was set to in the Inspector.
            m_SpawnBombs = m_WaveManifest.SpawnBombs;
            Startup();
        }

        void OnPause()
        {
            paused = true;
        }

        void OnResume()
        {
            paused = false;
        }

        void Startup()
        {
            m_Copter.Startup();
            m_CopterPly2.Startup();
            SignalManager.Instance.SubscribeToSignal("FadeInComplete", InstructionsSignal);
            SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);
        }

        /// <summary>
        /// Unsubscribes all five handlers that were added in Start and Startup.
        /// </summary>
        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("FadeInComplete", InstructionsSignal);
            SignalManager.Instance.UnsubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }

        /// <summary>
        /// These ContextMenu methods emit the same signals as the game flow, so the sequence can be
        /// stepped through by hand from the Inspector.
        /// </summary>
        [ContextMenu("StartGameSignal")]
        public void StartGameSignal()
        {
            SignalManager.Instance.EmitSignal("StartGame");
        }

        [ContextMenu("EndGameSignal")]
        public void EndGameSignal()
        {
            SignalManager.Instance.EmitSignal("GameOver");
        }

        [ContextMenu("InstructionsSignal")]
        public void InstructionsSignal()
        {
            SignalManager.Instance.EmitSignal("InstructionsUp");
            instructions.SetActive(true);
            AudioManager.Instance.PlaySoundChannel("BombzAway_Instructions", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE);
        }

        [ContextMenu("kStartGame")]
        public void StartFlow()
        {
            AudioManager.Instance.PlaySound("SE_PropellerLoop");
            m_Copter.EnableHelp();
            m_Copter.GameReady();

            m_CopterPly2.EnableHelp();
            m_CopterPly2.GameReady();
            SignalManager.Instance.EmitSignal("StartTimer");
            m_GameTime = true;
            // Wave 0's values are set here and set again by the refresh that follows, which also
            // lands on wave 0.
            m_PopSpawner.UpdateResetValues(m_WaveManifest.Waves[0].MaxPushPops, m_WaveManifest.Waves[0].MinPushPops, m_WaveManifest.Waves[0].TimeBeforeRefill);
            RefreshPlaySpace();
        }

        private void Update()
        {
            // While paused, none of the goal, timer or refresh checks run, and the 15-second
            // refresh timer does not advance.
            if (!paused)
            {
                if (m_GameTime)
                {
                    GameFlow();
                    MidTimer();
                }

                // With m_Goal starting at 4, the 5th explosion refreshes to the next wave and
                // raises the goal to 10, so the 11th explosion brings the next refresh. This stops
                // once m_Wave reaches 2. m_Wave changes inside the coroutine before its first
                // yield, so the next frame already sees the new wave.
                if (m_PopSpawner.PopsExploded > m_Goal && m_Wave < 2)
                {
                    m_Goal += 6;
                    AudioManager.Instance.PlaySoundChannel("AU_Clap", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.MEDIUM, 50f);
                    RefreshPlaySpace();
                }

                //Start timed refresh after central waves.
                if (m_Wave >= 2)
                    m_RefreshWaveSpaceTimer += Time.deltaTime;

                // From wave 2 on, the arena is refreshed every 15 seconds, but not while
                // m_FlipInProgress is set. The timer keeps counting meanwhile, so the refresh
                // happens on the first frame the flag clears.
                if (m_RefreshWaveSpaceTimer >= 15 && !m_FlipInProgress)
                {
                    m_RefreshWaveSpaceTimer = 0;
                    RefreshPlaySpace();
                }
            }
        }

        void GameFlow()
        {
        }

        public void RefreshPlaySpace()
        {
            StartCoroutine(cRefreshPlayspace());
        }

        void EndGame()
        {
            StartCoroutine(cEndGame());
        }

        void MidTimer()
        {
            // m_MidBanter makes the commentary play only once, on the first frame timeRatio is at
            // or below 0.5. The Unity object bool check skips a missing timer.
            if (m_GameTimer && m_GameTimer.timeRatio <= 0.5 && !m_MidBanter)
            {
                m_MidBanter = true;
                AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_General", AudioManager.eChannel.VO, AudioManager.ePriority.LOW);
                print(m_GameTimer.timeRatio);
            }
        }

        void StarEarned()
        {
            AudioManager.Instance.PlaySound("VO_StarHit");
        }

        #region Coroutines

        IEnumerator cEndGame()
        {
            // m_GameTime stays true during the 5-second wait, so GameFlow and MidTimer keep
            // running until just before ExitGame is emitted.
            yield return new WaitForSeconds(5);
            m_GameTime = false;
            AudioManager.Instance.PlaySoundChannel("BombzAway_PostGame", AudioManager.eChannel.VO, AudioManager.ePriority.LOW);
            SignalManager.Instance.EmitSignal("ExitGame");

        }


        IEnumerator cRefreshPlayspace()
        {

            // After the last wave, the index steps back 5 and the late waves then repeat. For
            // example, with 8 waves it goes 7 then back to 2. The manifest needs at least 6 waves,
            // or the index turns negative and Waves[m_Wave] throws.
            if (m_Wave == m_WaveManifest.Waves.Count - 1)
                m_Wave -= 5;
            else
                m_Wave++;

            // The waits space out the rebuild: after 0.4 seconds the old tiles and nav data are
            // cleared, after another 0.8 the new wave's tiles are picked, and after 0.5 more the
            // spawner gets that wave's limits and spawns.
            yield return new WaitForSeconds(0.4f);
            m_TileController.ClearTiles();
            // ResetList must come before RemoveNavPoints, which only appends to the lists;
            // otherwise the previous wave's points would remain.
            m_NavController.ResetList();
            m_NavController.RemoveNavPoints(m_Wave);
            yield return new WaitForSeconds(0.8f);
            m_TileController.PickTiles(m_Wave);
            yield return new WaitForSeconds(0.5f);
            m_PopSpawner.UpdateResetValues(m_WaveManifest.Waves[m_Wave].MaxPushPops, m_WaveManifest.Waves[m_Wave].MinPushPops, m_WaveManifest.Waves[m_Wave].TimeBeforeRefill);
            m_PopSpawner.Spawn();
            yield return new WaitForSeconds(1);
        }

        #endregion Coroutines
    }
}
