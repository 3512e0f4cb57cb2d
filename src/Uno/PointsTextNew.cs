/*
 * Each instance is one score popup, and its points must be set before its Start runs. Start
 * classifies the popup from the sign of its points and from a static combo count shared by all
 * popups. It then adjusts the points by the additive or multiplicative combo bonus, picks one of
 * three display children, and queues the display behind recent popups using a static spawn time,
 * delay and position. After the delay, the coroutine shows the text, plays a sound and emits
 * AddToScore and any combo signal. Static events let any popup extend or cancel every live popup's
 * combo timer. A popup destroys itself once its display reaches REMOVE and that timer has run out.
 */
using UnityEngine;
using TMPro;
using System.Collections;

namespace Uno
{
	public class PointsTextNew : MonoBehaviour
	{
        public enum eBonusType
        {
            NONE,
            ADDITIVE,
            MULTIPLY
        }

        public enum eType
        {
            POSITIVE,
            NEGATIVE,
            BONUS
        }

        public static int totalCombo { get { return m_totalCombo; } }

	    [SerializeField] private PointsTextDisplay m_positivePointsDisplay;
        [SerializeField] private PointsTextDisplay m_negativePointsDisplay;
        [SerializeField] private PointsTextDisplay m_bonusPointsDisplay;

        [SerializeField] private string m_positiveSFX;
        [SerializeField] private string m_negativeSFX;
        [SerializeField] private string m_bonusSFX;

        [SerializeField] private PointsTextDisplay.Data m_displayData;

        [SerializeField, Range(0f, 5f)] private float m_spawnRepeatDistance;
        [SerializeField, Range(0f, 1f)] private float m_spawnRepeatDelay;
        [SerializeField, Range(0f, 5f)] private float m_spawnRepeatOffset;
        [SerializeField] private Vector3 m_spawnRepeatVariance;

        [SerializeField] private eBonusType m_bonusType;
        [SerializeField] private int m_comboBonus = 5;
        [SerializeField] private float m_comboTimeWindow;
        [SerializeField] private int m_smallComboNumber = 5;
        [SerializeField] private int m_bigComboNumber = 10;

        [SerializeField] private string m_comboVO;
        [SerializeField] private string m_smallComboSFX;
        [SerializeField] private string m_bigComboSFX;
        
        private Vector3     m_position = Vector3.zero;

        private PointsTextDisplay m_pointsDisplay;
        private int m_points;
        /// <summary>
        /// Counts down in Update; ContinueCombo sets it to the combo window, so a popup outlives
        /// its display while the combo can still grow.
        /// </summary>
        private float m_timer;

        private int m_comboNumber;
        private int m_finalCombo;
        /// <summary>
        /// Count of positive popups started since the combo last reset; shared by all instances.
        /// </summary>
        private static int m_totalCombo = 0;

        private Framework.FixedScale m_scale;

        private AudioManager m_audioManager;

        private IEnumerator m_creationCoroutine;

        /// <summary>
        /// Shared stagger state: when and where the last popup started, its delay, and the start
        /// time and index of the current burst of nearby popups.
        /// </summary>
        private static float m_prevSpawnTime = 0f;
        private static float m_prevSpawnDelay = 0f;
        private static Vector3 m_prevSpawnPosition = Vector3.zero;
        private static float m_spawnRepeatTime = 0f;
        private static int m_spawnRepeatIndex = 0;

        private delegate void ComboEvent();

        /// <summary>
        /// Static events reach every enabled popup, including the sender; OnEnable runs before
        /// Start, so each has at least its own handler when Start invokes it.
        /// </summary>
        private static event ComboEvent ContinueCombo;
        private static event ComboEvent CancelCombo;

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

        private void Start()
        {
            m_audioManager = AudioManager.Instance;

            // A negative popup resets the combo here, and again for every popup through
            // CancelCombo below.
            if (points < 0)
            {
                OnCancelCombo();
                SignalManager.Instance.EmitSignal("Penalty");
            }


            type = points >= 0 ? eType.POSITIVE : eType.NEGATIVE;

            // Zero points stay POSITIVE but do not join the combo.
            if (m_bonusType != eBonusType.NONE && points > 0)
            {
                // Post-increment: the first popup of a combo gets 0 and stays POSITIVE, while the
                // second gets 1 and becomes BONUS.
                m_comboNumber = m_totalCombo++;

                if (m_comboNumber >= 1)
                {
                    type = eType.BONUS;
                }
            }
            else
            {
                m_comboNumber = 0;
            }

            switch(type)
            {
                case eType.POSITIVE:
                    {
                        m_pointsDisplay = m_positivePointsDisplay;
                        // Only POSITIVE popups restart the window; BONUS ones do not.
                        ContinueCombo();
                        break;
                    }

                case eType.NEGATIVE:
                    {
                        m_pointsDisplay = m_negativePointsDisplay;
                        // Stops every popup's pending creation coroutine, so queued popups that
                        // have not appeared yet never show or add their points.
                        CancelCombo();
                        break;
                    }

                case eType.BONUS:
                    {
                        m_pointsDisplay = m_bonusPointsDisplay;
                        break;
                    }
            }
            
            string pointsText = points.ToString();

            switch (m_bonusType)
            {
                case eBonusType.ADDITIVE:
                    {
                        if (m_comboNumber > 0)
                        {
                            // With 10 points, combo number 2 and a bonus of 5, the text reads
                            // 10+10 and 20 points are scored.
                            pointsText += "+" + (m_comboNumber * m_comboBonus).ToString();
                        }
                    
                        points += m_comboNumber * m_comboBonus;
                        break;
                    }

                case eBonusType.MULTIPLY:
                    {
                        // With a bonus of 1, the extra 1 makes the second popup x2 rather than x1.
                        // Combo number 2 gives x3. With a bonus of 5 it gives x10. Combo number 0
                        // (the first popup of a combo, or a negative one) keeps its points.
                        var extraMultiplier = m_comboBonus == 1 ? 1 : 0;

                        if (m_comboNumber > 0)
                        {
                            // The text keeps the unmultiplied points, followed by the factor.
                            pointsText += "x" + ((m_comboNumber * m_comboBonus) + extraMultiplier).ToString();
                            points *= (m_comboNumber * m_comboBonus) + extraMultiplier;
                        }
                        break;
                    }
            }


            m_pointsDisplay.Initialize();
            m_pointsDisplay.text = pointsText;

            float currentTime = Time.timeSinceLevelLoad;
            // Popups within m_spawnRepeatDelay of the last one wait for the rest of that window
            // plus its delay: with a window of 0.3, a previous popup 0.1 s ago with delay 0.2
            // gives 0.4, and another in the same instant then gets 0.7.
            float delay = currentTime - m_prevSpawnTime < m_spawnRepeatDelay 
                ? m_spawnRepeatDelay - (currentTime - m_prevSpawnTime) + m_prevSpawnDelay : 0f;

            m_position = transform.position;
            m_creationCoroutine = StartPointsTextDisplay(delay);
            StartCoroutine(m_creationCoroutine);

            // Updated at once, before this popup's delay ends, so a later popup queues behind it.
            m_prevSpawnTime = currentTime;
            m_prevSpawnDelay = delay;
            m_prevSpawnPosition = m_position;
        }

        private IEnumerator StartPointsTextDisplay(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Offset to the most recently started popup, which is this one itself (giving zero)
            // unless another started during the delay.
            var offset = m_prevSpawnPosition - m_position;

            if (offset.magnitude < m_spawnRepeatDistance)
            {
                var currentTime = Time.timeSinceLevelLoad;
                // A burst restarts when the previous one began longer ago than the display's enter
                // plus idle time.
                m_spawnRepeatTime = currentTime > (m_spawnRepeatTime) + (m_displayData.enterTime + m_displayData.idleTime)
                    ? currentTime : m_spawnRepeatTime;
                
                // The popup that restarts the burst equals m_spawnRepeatTime and gets index 0;
                // later ones inside the burst increment it.
                m_spawnRepeatIndex = currentTime > m_spawnRepeatTime ? m_spawnRepeatIndex + 1 : 0;

                if (m_spawnRepeatIndex > 0)
                {
                    Vector3 direction = m_displayData.endLocalPosition - m_displayData.startLocalPosition;
                    // Pushes later popups of the burst further along the display's motion: an
                    // offset of 0.5 at index 2 moves the end point 1 unit.
                    m_displayData.endLocalPosition = m_displayData.endLocalPosition + direction.normalized * (m_spawnRepeatOffset * m_spawnRepeatIndex);
                }
            }

            m_pointsDisplay.gameObject.SetActive(true);
            m_pointsDisplay.data = m_displayData;
            m_pointsDisplay.state = PointsTextDisplay.eState.ENTER;

            PlaySound();
            UpdatePoints();
        }

        private void PlaySound()
        {
            switch (type)
            {
                case eType.POSITIVE:
                    {
                        m_audioManager.PlaySound3DOneShot
                            (m_positiveSFX, this.transform);
                        break;
                    }

                case eType.NEGATIVE:
                    {
                        m_audioManager.PlaySound3DOneShot
                            (m_negativeSFX, this.transform);
                        break;
                    }

                case eType.BONUS:
                    {
                        // Pitch rises linearly with the combo: combo 2 gives about 1.245.
                        float pitch = 1f + 0.12245549f * m_comboNumber;
                        m_audioManager.PlaySound3DOneShot
                            (m_bonusSFX, this.transform, 1f, pitch);
                        break;
                    }
            }
        }


		// Update is called once per frame
		private void Update ()
        {
            m_timer -= Time.deltaTime;

            // Destroyed only once the display has reached REMOVE and any combo window has run out.
            if (m_pointsDisplay.state == PointsTextDisplay.eState.REMOVE
                && m_timer <= 0f)
            {
                if (m_bonusType != eBonusType.NONE)
                {
                    // Removing a bonus-enabled popup ends the combo for all popups by zeroing the
                    // shared count.
                    m_finalCombo = m_totalCombo;
                    m_totalCombo = 0;
                }

                Destroy(gameObject);
            }
		}

        private void OnContinueCombo()
        {
            // A popup without a bonus gets no window.
            m_timer = m_bonusType == eBonusType.NONE ? 0f : m_comboTimeWindow;
        }

        private void OnCancelCombo()
        {
            m_comboNumber = 0;
            m_totalCombo = 0;

            if(m_creationCoroutine != null)
            {
                StopCoroutine(m_creationCoroutine);
            }
        }

        private void UpdatePoints()
        {
            // Sends the points after any combo bonus.
            SignalManager.Instance.EmitSignal<int>("AddToScore", points);

            if (m_bonusType != eBonusType.NONE)
            {
                // Uses the shared count, which may already include popups started after this one.
                m_finalCombo = m_totalCombo;
                if (m_finalCombo >= m_smallComboNumber)
                {
                    if (!string.IsNullOrEmpty(m_comboVO))
                    {
                        AudioManager.Instance.PlaySoundChannel
                            (m_comboVO, AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100f, 0.5f);
                    }

                    // The small SFX covers counts from m_smallComboNumber up to just below
                    // m_bigComboNumber: with 5 and 10, a count of 7 plays it and 12 plays the big
                    // one, which also plays for 7 when no small SFX is set.
                    if (!string.IsNullOrEmpty(m_smallComboSFX) && m_finalCombo < m_bigComboNumber)
                    {
                        AudioManager.Instance.PlaySoundChannel
                            (m_smallComboSFX, AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f, 0f);
                    }
                    else if (!string.IsNullOrEmpty(m_bigComboSFX))
                    {
                        AudioManager.Instance.PlaySoundChannel
                            (m_bigComboSFX, AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.LOW, 100f, 0f);
                    }

                    // Emitted for every count at or above m_smallComboNumber.
                    SignalManager.Instance.EmitSignal<int>("Combo", m_finalCombo);
                }
            }
        }

        public int points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        public float scaleSize
        {
            get { return m_scale.scaleRatio; }
            set { m_scale.scaleRatio = value; }
        }
        
        public eType type
        {
            get;
            set;
        }
    }
}
