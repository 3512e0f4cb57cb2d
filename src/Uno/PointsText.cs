/*
 * Floating score popup that rises, waits, pays its points into the score through signals, and then
 * destroys itself. Popups spawned while others are still waiting form a combo through the shared
 * static counter m_TotalCombo. Each new popup takes the next combo number and adds a bonus of
 * combo number times m_ComboBonus. From the third popup on, the static ContinueCombo event pulls
 * every enabled popup's timer back so the group waits together. A negative popup raises
 * CancelCombo, which resets the counter and every listener's combo. When a popup's wait ends, it
 * records the final combo, resets the counter, and either tweens to the score meter or scores at
 * once.
 */
namespace Uno
{
    using DG.Tweening;
    using System.Collections;
    using TMPro;
    using UnityEngine;

    [RequireComponent(typeof(TextMeshPro))]
    public class PointsText : MonoBehaviour
    {
        private delegate void ComboEvent();
        /// <summary>
        /// Static events reach every enabled PointsText; OnEnable and OnDisable add and remove this
        /// instance's handlers.
        /// </summary>
        private static event ComboEvent ContinueCombo;
        private static event ComboEvent CancelCombo;

        [Header("Feedback")]
        [SerializeField] Material       m_PositiveMaterial;
        [SerializeField] Material       m_NegativeMaterial;
        [SerializeField] string         m_PositiveSound;
        [SerializeField] string         m_NegativeSound;

        [Header("Movement")]
        [SerializeField] Vector3        m_Offset;
        [SerializeField] float          m_RiseTime;
        [SerializeField] float          m_WaitTime;
               
        [SerializeField] bool           m_MoveToScoreMeter = true;
        [SerializeField] float          m_AbsorbTime;

        [Header ("Combo")]
        [SerializeField] bool           m_AllowCombo = true;
        [SerializeField] int            m_ComboBonus = 5;
        [SerializeField] int            m_SmallComboNumber = 7;
        [SerializeField] int            m_BigComboNumber = 12;
        [SerializeField] float          m_ComboWindow;
        [SerializeField] string         m_ComboVO;
        [SerializeField] string         m_SmallComboAUReaction;
        [SerializeField] string         m_BigComboAUReaction;

        [Header("T5 Player")]
        [SerializeField]
        public TiltFive.PlayerIndex             playerIndex;
        [SerializeField]
        public TiltFive.ControllerIndex         controllerIndex;

        /// <summary>
        /// The setter rewrites the text immediately, so it relies on m_TextMesh having been fetched
        /// in Awake.
        /// </summary>
        private int                     _Points;
        public int                      Points              {
                                            get { return _Points; }
                                            set
                                            {
                                                _Points = value;
                                                UpdateTextMesh();
                                            }
        }

        private int m_ComboNumber;
        private float  m_Timer;
        private bool   m_Completed;
        private IEnumerator  m_ToneRoutine;

        /// <summary>
        /// Shared by all popups: it counts the popups started since the last reset, and it is reset
        /// when any popup finishes waiting or a negative popup cancels.
        /// </summary>
        private static int m_TotalCombo;
        public static int TotalCombo    { get { return m_TotalCombo; } }

        private int m_FinalCombo;

        private float _TextScaleFactor = 1f;
        public float FontSizeScale
        {
            set
            {
                _TextScaleFactor = value;
                UpdateFontSize();
            }
            get
            {
                return _TextScaleFactor;
            }
        }

        private TextMeshPro m_TextMesh;
        private AudioManager m_audioManager;
        /// <summary>
        /// Static time of the most recent Start, used to detect popups that start at the same time.
        /// </summary>
        private static float m_TimeOfLastSpawn;

        private void OnEnable()
        {
            ContinueCombo += OnContinueCombo;
            CancelCombo += OnCancelCombo;
        }

        private void OnDisable()
        {
            ContinueCombo -= OnContinueCombo;
            CancelCombo -= OnCancelCombo;
        }

        private void Awake()
        {
            m_TextMesh = GetComponent<TextMeshPro>();
        }

        private void Start()
        {
            if (Points < 0)
            {
                SignalManager.Instance.EmitSignal("Penalty");
            }

            UpdateTextScale();

            if (m_AllowCombo)
            {
                // Post-increment: the first popup after a reset gets 0, the next 1, then 2;
                // ContinueCombo is raised only from combo number 2 on.
                m_ComboNumber = m_TotalCombo++;
                if (m_ComboNumber > 1)
                {
                    // Raising the event also runs this popup's own handler, since OnEnable
                    // subscribed it before Start.
                    ContinueCombo();
                }
            }
            else
            {
                m_ComboNumber = 0;
            }

            UpdateTextMesh();

            if (Points < 0)
            {
                // Cancelling zeroes this popup's combo number along with every other listener's,
                // so a negative popup never carries a bonus; OnCancelCombo also rewrites its text.
                CancelCombo();
            }

            // Set the correct material.
            m_TextMesh.fontMaterial = (Points >= 0) ? m_PositiveMaterial : m_NegativeMaterial;

            float currentT = Time.timeSinceLevelLoad;
            // Popups started at the same level time have their tones staggered by combo number,
            // e.g. combo 3 waits 0.3 seconds; otherwise the tone plays at once.
            if (Mathf.Approximately(currentT, m_TimeOfLastSpawn))
            {
                float additiveDelay = m_ComboNumber * 0.1f;
                m_ToneRoutine = PlayToneDelayed(m_ComboNumber, additiveDelay);
                StartCoroutine(m_ToneRoutine);
            }
            else
            {
                PlayTone(m_ComboNumber);
            }
            m_TimeOfLastSpawn = currentT;

            // Set the move tween.
            MoveUp();
        }

        private IEnumerator PlayToneDelayed(float steps, float delay)
        {
            yield return new WaitForSeconds(delay);

            PlayTone(steps);
        }

        private void PlayTone(float steps)
        {
            string sound = Points >= 0 ? m_PositiveSound : m_NegativeSound;
            // Pitch rises linearly with steps: step 0 plays at 1.0 and step 2 at about 1.245.
            float pitchMulti = 1.0f + 0.12245549f * steps;
            AudioManager.Instance.PlaySound3DOneShot(sound, transform, 1.0f, pitchMulti);
        }

        private void Update()
        {
            m_Timer += Time.deltaTime;
            // The timer counts up from zero, so a popup completes after m_RiseTime + m_WaitTime
            // (e.g. 0.5 + 1 gives 1.5 seconds) unless ContinueCombo moves it.
            if (!m_Completed && m_Timer > m_RiseTime + m_WaitTime)
            {
                m_Completed = true;

                if (m_AllowCombo)
                {
                    // The popup that finishes first sees the full count; zeroing the counter makes
                    // the next spawn start a new combo.
                    m_FinalCombo = m_TotalCombo;
                    m_TotalCombo = 0;
                }

                if (m_MoveToScoreMeter)
                {
                    // Set the absorb tween.
                    // Do this after the waiting, letting the tween complete before adding the score.
                    StartCoroutine(MoveToScoreDisplay(playerIndex, controllerIndex));
                }
                else
                {
                    // Add the complete score to the meter.
                    IncrementScore(playerIndex, controllerIndex);
                }
            }
        }

        private void OnContinueCombo()
        {
            // Puts the timer exactly m_ComboWindow before completion, whether that moves it
            // forward or back; e.g. rise 0.5, wait 1 and window 0.4 leave 0.4 seconds. A popup
            // that has already completed is unaffected because m_Completed stays set.
            m_Timer = m_RiseTime + m_WaitTime - m_ComboWindow;
        }

        private void OnCancelCombo()
        {
            m_ComboNumber = 0;
            m_TotalCombo = 0;

            // Stops a pending staggered tone, so a cancelled combo plays nothing late.
            if (m_ToneRoutine != null)
            {
                StopCoroutine(m_ToneRoutine);
            }

            UpdateTextMesh();
        }

        private void MoveUp()
        {
            transform.DOLocalMove(transform.localPosition + m_Offset, m_RiseTime);
        }

        private IEnumerator MoveToScoreDisplay(TiltFive.PlayerIndex playerIndex, TiltFive.ControllerIndex controllerIndex)
        {
            // The meter's world position is read when the tween starts; the score is added only
            // after the tween completes.
            Tween t = transform.DOMove(ScoreMeter.Instance.gameObject.transform.position, m_AbsorbTime);
            yield return t.WaitForCompletion();
            IncrementScore(playerIndex, controllerIndex);
        }

        private void IncrementScore(TiltFive.PlayerIndex playerIndex, TiltFive.ControllerIndex controllerIndex)
        {
            // Bonus example: combo number 3 with m_ComboBonus 5 adds 15 to the points.
            int newPoints = Points + (m_ComboNumber * m_ComboBonus);
            // A player-specific signal and a plain score signal are both sent with the same total.
            SignalManager.Instance.EmitSignal("T5AddToScore", new T5_ScoreEvent(playerIndex, controllerIndex, newPoints));
            SignalManager.Instance.EmitSignal("AddToScore", newPoints);

            // Play combo VO when the total combo increments
            if (m_AllowCombo && m_FinalCombo >= m_SmallComboNumber)
            {
                // m_FinalCombo is set only when a popup's wait ends, to the counter value at that
                // moment, so usually only the first finisher of a long combo reaches this.
                SignalManager.Instance.EmitSignal("Combo", m_FinalCombo);
            }

            Destroy(gameObject);
        }

        private void UpdateTextMesh()
        {
            string mesh = _Points.ToString();
            // Combo number 0 shows the points alone; e.g. 10 points at combo 2 with bonus 5 show
            // 10 and then +10 on a second line.
            if (m_ComboNumber > 0)
            {
                mesh += "\n+" + (m_ComboNumber * m_ComboBonus);
            }
            m_TextMesh.text = mesh;
        }

        private void UpdateFontSize()
        {
        }

        private void UpdateTextScale()
        {
        }
    }
}
