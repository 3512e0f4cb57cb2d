/*
 * Runs a photo-hunt round through named signals. Start hides each player's display and then emits
 * FadeIn. FadeInComplete shows the instructions, and StartGame slides the displays into place,
 * starts the shared timer and picks a target. Targets come from an ordered array of Level entries,
 * each handing out pre-spawned PhotoTargets from its Spawners until its quota or its spawners run
 * out. Update walks each player through two tutorial steps and then counts down a per-target timer
 * that replaces the target when it expires. GameOver removes the photo cameras and plays a closing
 * sequence that ends in ExitGame.
 */
using Framework;
using UnityEngine;
using TMPro;
using Uno;
using DG.Tweening;

namespace PrivateEye {
    public class PhotoTargetManager : MonoBehaviour
    {
        [SerializeField]
        private Level[] m_levels;

        [SerializeField]
        private PlayerData[] m_players;

        /// <summary>
        /// Index of the level now supplying targets; it only grows, and once it reaches
        /// m_levels.Length, SetNextTarget ends the round.
        /// </summary>
        private int m_levelIndex;

        private PhotoTarget m_currentTarget;
        public PhotoTarget currentTarget
        {
            get
            {
                return m_currentTarget;
            }
        }

        /// <summary>
        /// Both accessors index m_players directly, so they need at least one and at least two
        /// players configured.
        /// </summary>
        public float playerOneTimer => m_players[0].m_timer;
        public float playerTwoTimer => m_players[1].m_timer;

        public delegate void PhotoEvent();
        /// <summary>
        /// Raised from Update for a player whose timer reaches zero, just before SetNextTarget
        /// replaces the target.
        /// </summary>
        public event PhotoEvent PhotoTimerUp;
        

        private const string kTutorial1Text = "Tilt the ANALOG STICK to rotate the scene";
        private const string kTutorial2Text = "Click the ANALOG STICK to toggle photo mode";

        /// <summary>
        /// Set by PauseGame and cleared by UnpauseGame; while it is true, Update skips every
        /// player, which freezes tutorials and countdowns.
        /// </summary>
        private bool m_paused;

        System.Collections.IEnumerator Start()
        {
            // Turntables stay off until StartGame, so the scene can't be rotated during the
            // fade-in and instructions.
            for (int i = 0; i < m_players.Length; i++) m_players[i].m_Turntable.enabled = false;

            SignalManager.Instance.SubscribeToSignal("FadeInComplete", this.InstructionsSignal);
            SignalManager.Instance.SubscribeToSignal("StartGame", this.OnGameStart);
            SignalManager.Instance.SubscribeToSignal<int>("AddToScore", this.OnAddToScore);
            SignalManager.Instance.SubscribeToSignal("GameOver", this.OnGameOver);
            SignalManager.Instance.SubscribeToSignal("PauseGame", this.OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", this.OnResume);

            // Levels load their target quotas here, before any target is requested.
            foreach (Level level in m_levels) level.Initialize();

            for(int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];
                // The resting position and preview scale are recorded before anything moves,
                // because OnGameStart tweens back to this position and SetNextTarget regrows the
                // preview to this scale.
                player.m_basePosition = player.m_displayRoot.transform.localPosition;
                player.m_basePreviewScale = player.m_previewDisplay.transform.localScale;

                // Displays start hidden and displaced by m_startOffset; OnGameStart slides them
                // from here to m_basePosition over m_moveTime.
                player.m_displayRoot.transform.localPosition = player.m_basePosition + player.m_startOffset;
                player.m_displayRoot.gameObject.SetActive(false);
                player.pointer.SetActive(false);
                player.m_camera.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(0.1f);

            SignalManager.Instance.EmitSignal("FadeIn");
        }

        /// <summary>
        /// Each of the six subscriptions made in Start is removed here, so SignalManager keeps no
        /// callbacks into a destroyed manager.
        /// </summary>
        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("FadeInComplete", this.InstructionsSignal);
            SignalManager.Instance.UnsubscribeToSignal("StartGame", this.OnGameStart);
            SignalManager.Instance.UnsubscribeToSignal<int>("AddToScore", this.OnAddToScore);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", this.OnGameOver);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", this.OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", this.OnResume);
        }

        /// <summary>
        /// Runs on FadeInComplete. It announces InstructionsUp, shows each player's instructions
        /// object and plays the instructions voice line at FORCE priority.
        /// </summary>
        public void InstructionsSignal()
        {
            SignalManager.Instance.EmitSignal("InstructionsUp");
            for (int i = 0; i < m_players.Length; i++)
            {
                m_players[i].instructions.SetActive(true);
            }
            AudioManager.Instance.PlaySoundChannel("Instructions", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE);
        }

        private void OnAddToScore(int value)
        {
            // Only non-negative score changes move on to a new target; a negative value leaves the
            // current target in place.
            if(value >= 0)
            {
                SetNextTarget();
            }
        }

        /// <summary>
        /// ContextMenu lets the start be triggered from the Inspector as well as by the StartGame
        /// signal.
        /// </summary>
        [ContextMenu("OnGameStart")]
        private void OnGameStart()
        {
            for (int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];
                player.m_Turntable.enabled = true;
                // Players start in TutorialA, so the SetNextTarget call below does not promote
                // them. They reach Game only after both tutorial steps and a later target change.
                player.m_state = eState.TutorialA;
                player.m_phoneHolder.gameObject.SetActive(true);
                player.m_displayRoot.gameObject.SetActive(true);
                player.pointer.SetActive(true);
                player.m_camera.gameObject.SetActive(true);

                player.m_displayRoot.transform.DOLocalMove(player.m_basePosition, player.m_moveTime);
            }

            SignalManager.Instance.EmitSignal("StartTimer");
            SetNextTarget();
        }

        private void OnGameOver()
        {
            for (int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];
                player.m_state = eState.Inactive;
                if (player.m_camera != null) Destroy(player.m_camera);
                if (player.m_phoneHolder != null) Destroy(player.m_phoneHolder.gameObject);
            }
            
            StartCoroutine(cEndSequence());
        }

        private void OnPause()
        {
            m_paused = true;
            // The animators are toggled by a coroutine that waits until OnResume clears m_paused.
            StartCoroutine(cPauseSplineAnimators());
        }

        private void OnResume()
        {
            m_paused = false;
        }

        private System.Collections.IEnumerator cPauseSplineAnimators()
        {
            // Only animators that exist at pause time are captured. Each Run flag is flipped now
            // and flipped back on resume, so an animator that was already stopped ends up stopped
            // again.
            SplineKitPro.SKSplineAnimator[] splineAnimators = FindObjectsOfType<SplineKitPro.SKSplineAnimator>();
            for (int i = 0; i < splineAnimators.Length; i++) splineAnimators[i].Run = !splineAnimators[i].Run;

            yield return new WaitUntil(() => m_paused == false);

            for (int i = 0; i < splineAnimators.Length; i++) splineAnimators[i].Run = !splineAnimators[i].Run;
        }

        /// <summary>
        /// Waits 2.5 s, plays the post-game line, waits 5 s more and emits ExitGame, 7.5 s after
        /// GameOver in all.
        /// </summary>
        System.Collections.IEnumerator cEndSequence()
        {
            yield return new WaitForSeconds(2.5f);
            AudioManager.Instance.PlaySoundChannel("PostGame", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE);
            yield return new WaitForSeconds(5f);
            SignalManager.Instance.EmitSignal("ExitGame");
        }
        
        protected bool m_MidBanter;
        /// <summary>
        /// Plays the general commentary once, the first time any player's game timer reports a
        /// ratio of 0.5 or less; m_MidBanter blocks repeats on later frames and for other players.
        /// </summary>
        private void MidTimer()
        {
            for (int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];
                if (player.m_GameTimer && player.m_GameTimer.timeRatio <= .5f && !m_MidBanter)
                {
                    m_MidBanter = true;
                    AudioManager.Instance.PlaySoundChannel("PrivateEye_Commentary_General", AudioManager.eChannel.VO, AudioManager.ePriority.LOW);
                    print(player.m_GameTimer.timeRatio);
                }
            }
        }

        private void Update()
        {
            for(int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];

                // Nothing runs for Inactive players or while paused, so timers keep their value
                // during a pause.
                if (player.m_state != eState.Inactive && !m_paused)
                {
                    if (player.m_state == eState.TutorialA)
                    {
                        player.m_tutorialText.text = kTutorial1Text;

                        // The first tutorial step ends when the turntable's yaw reads 180 degrees
                        // within float tolerance; the photo camera is then enabled and the prompt
                        // changes.
                        if (Mathf.Approximately(player.m_Turntable.transform.rotation.eulerAngles.y, 180))
                        {
                            player.m_tutorialText.text = kTutorial2Text;
                            player.m_camera.gameObject.SetActive(true);
                            player.m_state = eState.TutorialB;
                        }
                    }
                    else if (player.m_state == eState.Game)
                    {
                        MidTimer();
                        // The countdown stops while the photo camera reports the target found, so
                        // keeping the target framed holds the clock.
                        if(!player.m_camera.targetFound) player.m_timer -= Time.deltaTime;

                        // On expiry a new target is chosen, and SetNextTarget resets every
                        // player's m_timer to the level's limit, 25 s by default.
                        if (player.m_timer <= 0)
                        {
                            PhotoTimerUp?.Invoke();
                            SetNextTarget();
                        }
                        // "F0" rounds to whole seconds, so 12.6 shows as 13.
                        player.m_timerDisplay.text = player.m_timer.ToString("F0");
                    }
                }
            }
        }

        /// <summary>
        /// Called by SetNextTarget once every level is used up, so the round ends through the timer
        /// signal rather than by running down.
        /// </summary>
        private void FinishEarly()
        {
            // The round's timer runs out now, so its TimerUp and GameOver come once.
            SignalManager.Instance.EmitSignal("DoneTimer");
        }

        #region Controller routing
        /// <summary>
        /// Promotes players who finished the tutorial to Game, then takes the next target from the
        /// current level and gives its preview and a fresh timer to every player. For example, with
        /// levels of quota 2 and 1, calls one and two use level 0 and the second moves the index to
        /// 1. Call three uses level 1 and moves the index to 2. Call four finds the index at 2 and
        /// calls FinishEarly.
        /// </summary>
        private void SetNextTarget()
        {
            for(int i = 0; i < m_players.Length; i++)
            {
                PlayerData player = m_players[i];
                if (player.m_state == eState.TutorialB)
                {
                    player.m_state = eState.Game;
                    player.m_tutorialText.text = "";
                }
            }

            // finish the game if all levels are done...
            if (m_levelIndex >= m_levels.Length)
            {
                FinishEarly();
                return;
            }

            // A level whose spawners are exhausted returns null; the round then moves on to the
            // following level.
            m_currentTarget = m_levels[m_levelIndex].GetNextTarget();
            if (!m_currentTarget)
            {
                m_levelIndex++;
                // The recursive call checks the bounds again, so running past the last level still
                // ends in FinishEarly.
                SetNextTarget();
                return;
            }

            if (m_currentTarget)
            {
                for (int i = 0; i < m_players.Length; i++)
                {
                    PlayerData player = m_players[i];
                    // set preview texture to the new target's texture;
                    player.m_previewDisplay.material.SetTexture("_MainTex", m_currentTarget.previewTexture);
                    // The preview pops from zero scale to the recorded base scale with a bounce
                    // over half a second.
                    player.m_previewDisplay.transform.localScale = Vector3.zero;
                    player.m_previewDisplay.transform.DOScale(player.m_basePreviewScale, 0.5f).SetEase(Ease.OutBounce);
                    // Every player's timer restarts from the current level's limit, whichever
                    // player's timer ran out.
                    player.m_timer = m_levels[m_levelIndex].timeLimit;
                }                

                if (m_currentTarget.special)
                {
                    // SendMessage with DontRequireReceiver calls SpecialEvent on any component of
                    // the target that defines it, such as SkydiverController, and does nothing
                    // otherwise.
                    m_currentTarget.SendMessage("SpecialEvent", SendMessageOptions.DontRequireReceiver);
                    AudioManager.Instance.PlaySound("PE_SpecialTarget");
                    for (int i = 0; i < m_players.Length; i++)
                    {
                        PlayerData player = m_players[i];
                        player.m_specialText.text = "SPECIAL TARGET!";
                        player.m_specialText.transform.DOShakeScale(.03f, 1f, 10);
                    }
                }
                else
                {
                    AudioManager.Instance.PlaySound("PE_NewTarget");
                    for (int i = 0; i < m_players.Length; i++)
                    {
                        PlayerData player = m_players[i];
                        player.m_specialText.text = "";
                    }
                }
            }

            // Once this level's quota is spent, the index moves on so the next call starts at the
            // following level.
            if (m_levels[m_levelIndex].targetsLeft < 1) m_levelIndex++;
        }
        #endregion

        /// <summary>
        /// Shows or hides every player's display root without changing state or timers.
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            for(int i = 0; i < m_players.Length; i++)
            {
                m_players[i].m_displayRoot.gameObject.SetActive(isVisible);
            }
        }

        #region Inner levels + player data
        /// <summary>
        /// Serialized level entry: the time limit per target, a quota of targets and the spawners
        /// that supply them.
        /// </summary>
        [System.Serializable]
        public class Level
        {
            [SerializeField]
            private string m_name;

            [SerializeField]
            private float m_timeLimit = 25f;
            public float timeLimit => m_timeLimit;

            [SerializeField]
            private int m_targetCount = 1;

            [SerializeField]
            private Spawner[] m_spawners;

            /// <summary>
            /// Counts down from m_targetCount as targets are handed out; it is zero until
            /// Initialize runs.
            /// </summary>
            public int targetsLeft { get; private set; }

            public void Initialize()
            {
                targetsLeft = m_targetCount;
            }

            /// <summary>
            /// Starts at a random spawner and wraps around. With 3 spawners and a start of 2 it
            /// checks 2, 0, 1 and takes the first that has targets remaining. It falls through to
            /// null only when none has any remaining.
            /// </summary>
            public PhotoTarget GetNextTarget()
            {
                int spawnerStart = Random.Range(0, m_spawners.Length);
                for (int i = 0; i < m_spawners.Length; i++)
                {
                    int spawnerIndex = (spawnerStart + i) % m_spawners.Length;
                    if (m_spawners[spawnerIndex].remaining > 0)
                    {
                        // targetsLeft drops only when a spawner actually hands out a target.
                        targetsLeft--;
                        return m_spawners[spawnerIndex].GetNewTarget();
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Player flow: Inactive before start and after game over, TutorialA until the scene is
        /// rotated, TutorialB until the next target change, then Game.
        /// </summary>
        public enum eState
        {
            Inactive,
            TutorialA,
            TutorialB,
            Game
        }

        [System.Serializable]
        public class PlayerData
        {
            public PhotoCamera m_camera;
            public FollowCamera m_phoneHolder;

            public Turntable m_Turntable;

            public MeshRenderer m_previewDisplay;
            public TextMeshPro m_timerDisplay;
            public TextMeshPro m_tutorialText;
            public TextMeshPro m_specialText;

            public Transform m_displayRoot;

            public TiltFive.PlayerIndex playerIndex = TiltFive.PlayerIndex.One;
            public GameObject pointer;

            public Vector3 m_startOffset;
            public float m_moveTime;

            public eState m_state;
            public float m_timer;

            /// <summary>
            /// Filled in by Start and hidden from the Inspector, since Start would overwrite any
            /// value set there.
            /// </summary>
            [HideInInspector]
            public Vector3 m_basePosition;
            [HideInInspector]
            public Vector3 m_basePreviewScale;

            public GameObject instructions;
            public Timer m_GameTimer;
        }
        #endregion
    }
}
