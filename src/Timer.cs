/*
 * Runs a clock from m_data.startTime toward m_data.endTime, counting down or up depending on which
 * is larger. It shows the rounded-up value as two or three digits and slides a material's texture
 * offset with the time. Other code drives it through signals: StartTimer and StopTimer toggle it,
 * DoneTimer jumps to the end, AddTime shifts it, and PauseGame/UnpauseGame freeze the whole
 * update. On reaching the end it pulses and emits TimerUp and GameOver; within the last
 * countdownTime seconds it pulses on each whole-second change.
 */
using UnityEngine;
using Uno;
using TMPro;

public class Timer : MonoBehaviour
{
    [System.Serializable]
    public struct Data
    {
        public bool startOnActive;
        public float startTime;
        public float endTime;
        public float countdownTime;

        public Color textColor;
        public Color textPulseColor;

        public float pulseTime;

        public int numDigits;

        public float fontSize;
    }

    [SerializeField] public string m_dataname;
    [SerializeField] private Data m_data;
    [SerializeField] private int m_materialIndex;
    [SerializeField]  private Vector2 m_startTextureOffset;
    [SerializeField]  private Vector2 m_endTextureOffset;

    private TextMeshPro m_digits;
    private readonly string[] m_digitFormat = { "{0:00}", "{0:000}" };
    private Animator m_animator;
    public MeshRenderer m_renderer;

    /// <summary>
    /// Set in Start, so it refers to whichever Timer ran Start last.
    /// </summary>
    public static Timer Instance;

    public float time
    {
        get;
        set;
    }

    public float timeRatio
    {
        get { return time / m_data.startTime; }
    }

    public float countdownPulseTimer
    {
        get;
        set;
    }

    public bool isDone
    {
        get;
        set;
    }

    public bool isActive
    {
        get;
        set;
    }

    // Use this for initialization
    void Start ()
    {
        Instance = this;

        print("^&^&^& timer initialized");

        m_digits = GetComponentInChildren<TextMeshPro>();
        m_animator = GetComponent<Animator>();

        time = m_data.startTime;
        isDone = false;
        isActive = m_data.startOnActive;
        countdownPulseTimer = 0.0f;

        m_digits.fontSize = m_data.fontSize;

        SignalManager.Instance.SubscribeToSignal("StartTimer", StartTimer);
        SignalManager.Instance.SubscribeToSignal("StopTimer", StopTimer);
        SignalManager.Instance.SubscribeToSignal("DoneTimer", DoneTimer);
        SignalManager.Instance.SubscribeToSignal<float>("AddTime", OnAddTime);
        SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
        SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
    }

    private void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("StartTimer", StartTimer);
        SignalManager.Instance.UnsubscribeToSignal("StopTimer", StopTimer);
        SignalManager.Instance.UnsubscribeToSignal("DoneTimer", DoneTimer);
        SignalManager.Instance.UnsubscribeToSignal<float>("AddTime", OnAddTime);
        SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
        SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
    }

    /// <summary>
    /// Separate from isActive: while paused, Update returns early, so the display and the pulse
    /// countdown freeze too.
    /// </summary>
    bool paused = false;

    private void OnPause()
    {
        paused = true;
    }

    private void OnResume()
    {
        paused = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (paused)
        {
            return;
        }

        if (isActive)
        {
            float dir = Mathf.Sign(m_data.endTime - m_data.startTime);
            float newTime = time + (dir * Time.deltaTime);
            // Clamps at endTime from either side, which lets the exact comparison below match.
            newTime = dir == 1f ? Mathf.Min(newTime, m_data.endTime) : Mathf.Max(newTime, m_data.endTime);

            if (newTime == m_data.endTime)
            {
                // isDone limits the end signals to one emission; no code in this class clears it,
                // so time added afterwards resumes counting without a second GameOver.
                if (!isDone)
                {
                    isDone = true;
                    m_animator.Play("Pulse");
                    SignalManager.Instance.EmitSignal("TimerUp");
                    SignalManager.Instance.EmitSignal("GameOver");
                }
            }
            else
            {
                // With countdownTime 10, a step from 10.02 to 9.99 moves the ceiling from 11 to
                // 10, so it pulses and emits CounterWarning; a step from 9.01 to 8.99 (10 to 9)
                // only pulses.
                if (Mathf.CeilToInt(newTime) <= (int)m_data.countdownTime)
                {
                    if (Mathf.CeilToInt(newTime) != Mathf.CeilToInt(time))
                    {
                        m_animator.Play("Pulse");
                        countdownPulseTimer = m_data.pulseTime;

                        if (Mathf.CeilToInt(newTime) == (int)m_data.countdownTime)
                        {
                            SignalManager.Instance.EmitSignal("CounterWarning");
                        }
                    }
                }
            }

            time = newTime;
        }

        // Runs even when inactive; the text shows the pulse colour while this is still at or above
        // 0.
        countdownPulseTimer -= Time.deltaTime;

        Display(time);
    }

    private void Display(float value)
    {
        int val = Mathf.CeilToInt(value);
        string text = string.Format(m_data.numDigits == 3 ? m_digitFormat[1] : m_digitFormat[0], val);
        if(text.Length > 3)
        {
            // Keeps the last three characters, so 1234 shows as 234.
            text = text.Substring(text.Length - 3);
        }

        m_digits.text = text;

        m_digits.color = countdownPulseTimer >= 0f ? m_data.textPulseColor : m_data.textColor;

        // Lerp clamps its factor, so the offset moves from m_endTextureOffset at time 0 to
        // m_startTextureOffset at startTime or above.
        Vector2 texOff = Vector2.Lerp(m_endTextureOffset, m_startTextureOffset, time / m_data.startTime);
        if (m_materialIndex < m_renderer.materials.Length)
        {
            m_renderer.materials[m_materialIndex].mainTextureOffset = texOff;
        }
    }

    public void DoneTimer()
    {
        // If the timer is active, the next Update steps from endTime, clamps back to it and runs
        // the end branch.
        time = m_data.endTime;
    }

    public void StartTimer()
    {
        isActive = true;
    }

    public void StopTimer()
    {
        isActive = false;
    }

    private void DebugEndTimer()
    {
        time = m_data.endTime;
    }

    public void OnAddTime(float _seconds)
    {
        // Not clamped here; Update only clamps at endTime.
        time += _seconds;
    }

}
