/*
 * Drives one play session through SignalManager signals. Awake copies the scroll speed, spawn
 * list, ground texture and splines from the manifest. A frame later, Start initialises both
 * launchers, subscribes to the game-flow signals and requests a fade-in. FadeInComplete shows the
 * instructions, and StartGame starts spawning, the timer and the balloons. PauseGame and
 * UnpauseGame stop and restart the ground scroll. GameOver removes the launchers and plays the
 * closing voice lines before emitting ExitGame. m_GameTime is the flag the launchers read before
 * they accept a shot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;
using Uno;

/**
 *
 * Script holds: level timer logic, calls start game events
 *
 */

namespace TheDrop
{
    public class GameController : MonoBehaviour
    {
        [SerializeField] protected GameManifest m_GameManifest;
        [SerializeField] protected GameObject m_launchHelp;
        [SerializeField] protected GameObject m_GroundObject;
        [SerializeField] protected TargetSpawner m_Spawner;

        //for testing
        [SerializeField] private bool m_testMode;
        [SerializeField] private string m_assetBundle;
        public float m_GlobalScrollSpeed = 3;
        
        public Launcher m_Launcher;
        public Launcher m_Launcher2;

        protected bool m_TriggerPressed;

        protected global::Timer m_GameTimer;

        [HideInInspector]
        public bool m_GameTime = false;
        public bool m_FirstLaunch = true;

        [SerializeField]
        private AudioManager.ePriority SoundPriority;
        [SerializeField]
        private float Importance = 100;
        [SerializeField]
        string SoundGroup;
        
        [SerializeField]
        float WaitTimeVO = 1.0f;

        [SerializeField]
        private GameObject WandTrackingUI;

        [SerializeField]
        private GameObject TriggerUI;

        private bool paused;

        /// <summary>
        /// Waiting one frame lets every other object run Awake and Start before the launchers are
        /// initialised. In test mode, no signals are subscribed and play time starts at once.
        /// </summary>
        private IEnumerator Start()
        {
            yield return null;
            m_Launcher.Init();
            m_Launcher2.Init();
            if (m_testMode)
            {
                m_GameTime = true;
            }
            else
            {
                SignalManager.Instance.SubscribeToSignal("FadeInComplete", InstructionsSignal);
                SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
                SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
                SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
                SignalManager.Instance.SubscribeToSignal("GameOver", GameOver);
                SignalManager.Instance.SubscribeToSignal("StarEarned", StarEarned);
            }
            // The fade-in request is sent only after the subscriptions, so the FadeInComplete
            // reply can reach InstructionsSignal.
            yield return new WaitForSeconds(.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }
        
        // Set-up runs in Awake, before any scroller reads m_GlobalScrollSpeed in its Start.
        private void Awake()
        {
            // In test mode the manifest is not applied, so the inspector values for
            // m_GlobalScrollSpeed and the spawner are kept.
            if (!m_testMode) GameSetup();
        }

        /// <summary>
        /// Removes the same handlers Start added. Destroy on the Launcher fields removes only those
        /// components here, while GameOver destroys their whole objects.
        /// </summary>
        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("FadeInComplete", InstructionsSignal);
            SignalManager.Instance.UnsubscribeToSignal("StartGame", StartFlow);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", GameOver);
            SignalManager.Instance.UnsubscribeToSignal("StarEarned", StarEarned);
            GameObject.Destroy(m_Launcher);
            GameObject.Destroy(m_Launcher2);
        }

        /// <summary>
        /// Stops the ground only if it carries a UVScroller; OnResume restarts it the same way.
        /// </summary>
        private void OnPause()
        {
            paused = true;
            UVScroller ground;
            if(m_GroundObject.TryGetComponent<UVScroller>(out ground))
            {
                ground.m_Scrolling = false;
            }
        }

        private void OnResume()
        {
            paused = false;
            UVScroller ground;
            if(m_GroundObject.TryGetComponent<UVScroller>(out ground))
            {
                ground.m_Scrolling = true;
            }
        }
        
        private void Update()
        {
            MidTimer();
        }

#region public funcs
        public GameObject instructions;
        private bool doneMesagesMidTimer;

        public void InstructionsSignal()
        {  
            SignalManager.Instance.EmitSignal("InstructionsUp");
            instructions.SetActive(true);
            AudioManager.Instance.PlaySoundChannel("Instructions", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, 100, 0.0f);
        }

        #endregion

        #region private funcs

        /// <summary>
        /// Gives the spawner the manifest's spawn list and splines before StartFlow calls
        /// SpawnInit.
        /// </summary>
        private void GameSetup()
        {
          m_GlobalScrollSpeed = m_GameManifest.m_ScrollSpeed;
          m_Spawner.m_SpawnList = m_GameManifest.m_SpawnList; 
          
          m_GroundObject.GetComponent<Renderer>().material = m_GameManifest.m_GroundTexture;
          m_GroundObject.GetComponent<UVScroller>().m_Scrolling = true;
          
          // The splines prefab is instantiated at the origin, but RegisterSplines receives the
          // prefab asset, not the new instance.
          GameObject.Instantiate(m_GameManifest.m_SplinesPrefab, Vector3.zero, Quaternion.identity);
          m_Spawner.RegisterSplines(m_GameManifest.m_SplinesPrefab);  //give game controller all children
          
        }

        [ContextMenu("Start2")]
        private void StartFlow()
        {
          // Returns null when the scene has no Timer, and then MidTimer never plays its line.
          m_GameTimer = GameObject.FindObjectOfType<global::Timer>();
          
          m_Spawner.SpawnInit();
          GameInit();
          TriggerUI.SetActive(true);
          WandTrackingUI.SetActive(true);
          // A Spawn_Balloons component must be on this object, since GetComponent would otherwise
          // return null.
          gameObject.GetComponent<Spawn_Balloons>().enabled = true;
        }

        IEnumerator DelayedFade()
        {
            yield return new WaitForSeconds(.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }
       
        private void StarEarned()
        {
            AudioManager.Instance.PlaySound("VO_RightOnTarget", 1.0f, null, 0.0f);
        }

        private void MidTimer()
        {
            // Plays the banter only once: on the first frame after StartFlow has found a Timer,
            // with doneMesagesMidTimer preventing repeats.
            if(m_GameTimer && !doneMesagesMidTimer)
            {
                AudioManager.Instance.PlaySound("VO_MidLevelBanter", 1.0f, null, 0.0f);
                doneMesagesMidTimer = true;
            }
        }

        private void GameOver()
        {
            Destroy(m_Launcher.gameObject);
            Destroy(m_Launcher2.gameObject);
            StartCoroutine(cGameOver());
        }

        private void GameInit()
        {
            m_GameTime = true;
            SignalManager.Instance.EmitSignal("StartTimer");
        }

        /// <summary>
        /// Stops spawning and play time first. EventCall with chance 1 always plays the times-up
        /// line after a 2 s delay. The end line follows 4.5 s after this step, and ExitGame is
        /// emitted 4 s after that.
        /// </summary>
        IEnumerator cGameOver()
        {
            m_Spawner.m_IsActive = false;
            m_GameTime = false;
            TheDrop.StaticFunctions.EventCall("VO_TimesUp", 1, 2);
            yield return new WaitForSeconds(4.5f);
            AudioManager.Instance.PlaySound("VO_GameEnd", 1.0f, null, 0.0f);
            yield return new WaitForSeconds(4.0f);
            SignalManager.Instance.EmitSignal("ExitGame");
        }
        #endregion


    }
}
