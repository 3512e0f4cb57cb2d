/*
 * Runs one on-screen count or countdown for a minigame and ends the game when it reaches its end
 * value. Start publishes the static Instance, shows the type's objects one frame later, and
 * subscribes to the StartCounter, StopCounter, EndCounter and AddCounter signals; OnDestroy
 * removes those subscriptions. Each Update moves a TIMER toward m_data.end while active and plays
 * warning sounds and colours as the shown whole number changes. It emits CounterComplete, GameOver
 * and StopGame once on reaching the end, and writes the value to m_digits.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
    public class Counter : MonoBehaviour
    {
        [System.Serializable]
        public struct Data
        {
            public eType type;
            public float start;
            public float end;

            public string endSFX;

            /// <summary>
            /// Truncated to an int in Update; whole values at or below it get the warning colour.
            /// An empty warningSFX plays no sound.
            /// </summary>
            public float warningLimit;
            public string warningSFX;
        };

        [System.Serializable]
        public struct TypeInfo
        {
            public eType type;
            public GameObject counter;
            public GameObject icon;
            public GameObject intro;
            public TextMeshPro text;
        };

        [SerializeField] Data m_data;
        [SerializeField] int m_materialIndex;
        [SerializeField] Vector2 m_startTextureOffset;
        [SerializeField] Vector2 m_endTextureOffset;
        [SerializeField] Color m_textColor;
        [SerializeField] Color m_textWarningColor;
        /// <summary>
        /// Indexed by (int)m_data.type in Start, so the entries must follow the eType order.
        /// </summary>
        [SerializeField] TypeInfo[] m_typeInfo;
        [SerializeField] TextMeshPro m_digits;

        Animator m_animator;
        MeshRenderer m_renderer;

        /// <summary>
        /// Assigned in Start; if several Counters start, the last one to do so is kept.
        /// </summary>
        public static Counter Instance;

        public float counter { get; set; }
        public float prevCounter { get; set; }
        public float warningTimer { get; set; }
        public bool isActive { get; set; }
        public bool isDone { get; set; }

        readonly float[] m_fontSize = new float[]
        {
            4.75f,
            4.00f,
            3.00f,
            2.85f,
            2.25f,
        };

        public enum eType
        {
            COUNTER,
            COUNTER_LIVES,
            COUNTER_BALLS,
            COUNTER_GOLFBALLS,
            COUNTER_PLANETS,
            TIMER
        };

        System.Collections.IEnumerator Start()
        {
            Instance = this;
            // Set before the wait, so the first Update does not see the default 0 as the end value.
            counter = m_data.start;
            prevCounter = m_data.start;

            yield return null;

            // Runs one frame after Start began.
            TypeInfo info = m_typeInfo[(int)m_data.type];
            if (info.counter != null)
            {
                info.counter.SetActive(true);
            }
            if (info.intro != null)
            {
                info.intro.SetActive(true);
            }
            if (info.icon != null)
            {
                info.icon.SetActive(true);
            }

            // Starts inactive, so a TIMER does not move until the StartCounter signal arrives.
            isActive = false;
            isDone = false;
            warningTimer = 0;

            // Register to signals.
            SignalManager.Instance.SubscribeToSignal("StartCounter", OnStartCounter);
            SignalManager.Instance.SubscribeToSignal("StopCounter", OnStopCounter);
            SignalManager.Instance.SubscribeToSignal("EndCounter", OnEndCounter);
            SignalManager.Instance.SubscribeToSignal<float>("AddCounter", OnAddCounter);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartCounter", OnStartCounter);
            SignalManager.Instance.UnsubscribeToSignal("StopCounter", OnStopCounter);
            SignalManager.Instance.UnsubscribeToSignal("EndCounter", OnEndCounter);
            SignalManager.Instance.UnsubscribeToSignal<float>("AddCounter", OnAddCounter);
        }

        void Update()
        {
            // Update counter.
            if (m_data.type == eType.TIMER && isActive)
            {
                // Counts toward end at one unit per second. Example: start 60 and end 0 give
                // direction -1, and the value is clamped at 0 so the equality check below can
                // fire.
                float direction = Mathf.Sign(m_data.end - m_data.start);

                counter += direction * Time.deltaTime;
                counter = direction == 1.0f ?
                    Mathf.Min(counter, m_data.end) :
                    Mathf.Max(counter, m_data.end);
            }

            // Update warning.
            if (Mathf.CeilToInt(counter) <= (int)m_data.warningLimit || m_data.type == eType.COUNTER)
            {
                // COUNTER reacts to every change of its whole number; other types react only at or
                // below warningLimit. Example: with limit 5, a move from 5.02 to 4.99 changes
                // CeilToInt from 6 to 5. The sound plays, the text takes the warning colour for
                // about a second, and CounterWarning is emitted.
                if (Mathf.CeilToInt(counter) != Mathf.CeilToInt(prevCounter))
                {
                    if (m_data.warningSFX != "")
                    {
                        AudioManager.Instance.PlaySoundOneShot(m_data.warningSFX);
                    }

                    warningTimer = Mathf.CeilToInt(counter) <= (int)m_data.warningLimit ? 1.0f : 0.0f;

                    if (Mathf.CeilToInt(counter) == (int)m_data.warningLimit)
                    {
                        SignalManager.Instance.EmitSignal("CounterWarning");
                    }
                }
            }

            // Update complete.
            if (counter == m_data.end && isDone == false)
            {
                isDone = true;

                SignalManager.Instance.EmitSignal("CounterComplete");
                SignalManager.Instance.EmitSignal("GameOver");
                SignalManager.Instance.EmitSignal("StopGame");
            }

            prevCounter = counter;
            // Decays to 0, so the warning colour lasts about one second after each change.
            warningTimer = Mathf.Max(warningTimer - Time.deltaTime, 0.0f);

            Display(counter);
        }

        void Display(float value)
        {
            var counterValue = Mathf.CeilToInt(value);
            var text = counterValue.ToString();

            switch (m_data.type)
            {
                case eType.COUNTER:
                case eType.COUNTER_LIVES:
                case eType.COUNTER_BALLS:
                case eType.COUNTER_GOLFBALLS:
                case eType.COUNTER_PLANETS:
                    // Eliminar decenas si el número tiene más de 3 dígitos.
                    if (text.Length > 3)
                    {
                        // Keeps the last three digits, so 1234 shows as 234.
                        text= text.Substring(text.Length - 3);
                    }
                    break;

                case eType.TIMER:
                    // Display the value as minutes and seconds.
                    var decimalMin = counterValue / 60;
                    // Integer division and remainder: 75 shows as 1:15, and 5 shows as 0:05.
                    var decimalSec = counterValue % 60;
                    text = string.Format(decimalMin + ":" + decimalSec.ToString("00.##"));
                    break;
            }

            m_digits.text = text;
            m_digits.color = warningTimer > 0.0f ? m_textWarningColor : m_textColor;
        }

        public void OnStartCounter()
        {
            isActive = true;
        }

        public void OnStopCounter()
        {
            isActive = false;
        }

        void OnEndCounter()
        {
            // Jumps to the end value so the next Update completes the counter.
            counter = m_data.end;
        }

        public void OnAddCounter(float value)
        {
            // Adds with no clamp; a negative value counts down.
            counter += value;
        }
    }
}
