using UnityEngine;
using TMPro;

using TiltFive;

/// <summary>
/// Script object used to display requested help text.
/// </summary>
public class HelpText : MonoBehaviour
{
    [SerializeField] protected bool m_ClearOnButton = false;
    [SerializeField] protected bool m_ClearOnDelay  = false;
    [SerializeField] protected float m_Delay        = 4.0f;

    protected float m_Timer;
    protected bool m_TriggerPressed;


    /// <summary>
    /// Callback upon show call: shows the text given, until cleared by the trigger or the delay
    /// where those are set.
    /// </summary>
    public void OnShow(object parameter = null)
    {
        GetComponent<TMP_Text>().text = (string)parameter;
        m_Timer = 0;
        m_TriggerPressed = false;
    }

    /// <summary>
    /// Subscribes in Awake and unsubscribes in OnDestroy, so the handler stays subscribed while the
    /// object is disabled.
    /// </summary>
    protected void Awake()
    {
        Uno.SignalManager.Instance.SubscribeToSignal<Uno.InputEvent>("InputEvent", OnInputEvent);
        m_TriggerPressed = false;
    }

    private void OnDestroy()
    {
        Uno.SignalManager.Instance.UnsubscribeToSignal<Uno.InputEvent>("InputEvent", OnInputEvent);
    }

    private void Update()
    {
        if (m_ClearOnDelay)
        {
            // Time accumulates only while m_ClearOnDelay is set.
            m_Timer += Time.deltaTime;
        }
        if ((m_ClearOnDelay && m_Timer >= m_Delay) || (m_ClearOnButton && m_TriggerPressed))
        {
            GetComponent<TMP_Text>().text = string.Empty;
            m_Timer = 0;
            m_TriggerPressed = false;
        }
    }

    private void OnInputEvent(Uno.InputEvent inputEvent)
    {
        if (inputEvent.id == Uno.InputEvent.eID.BUTTON_TRIGGER)
        {
            // Holds the latest trigger state: true when PRESSED, false for any other state.
            m_TriggerPressed = Uno.InputControl.cast<Uno.TriggerButton>(inputEvent.control).state == Uno.TriggerButton.eState.PRESSED;
        }
    }
}
