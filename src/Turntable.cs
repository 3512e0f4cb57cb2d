/*
 * Rotates the table a quarter turn about the vertical axis each time a player's joystick is pushed
 * past a threshold. Joystick events for the configured player set the current x input, but only
 * while input is enabled. Game flow signals enable input on timer start and unpause and disable it
 * on pause and game over, each change taking effect one frame later. Update turns the input into a
 * direction of -1, 0 or 1 and starts a turn only when the direction changes to a nonzero value, so
 * the stick must return inside the threshold before the same direction turns again. The static
 * instance holds the most recently awakened table.
 */
using UnityEngine;
using Uno;
using DG.Tweening;

using TiltFive;

/// <summary>
/// Input component for turning the table.
/// </summary>
public class Turntable : MonoBehaviour
{
    [SerializeField]
    PlayerIndex m_playerIndex = PlayerIndex.One;


    [SerializeField]
    private float m_requiredInput;
    [SerializeField]
    private float m_rotateTime;

    private float m_currentInput;
    private float m_currentInputDirection;

    /// <summary>
    /// The target rotation builds up across turns, so an interrupted tween is replaced by one that
    /// still ends on a 90 degree step.
    /// </summary>
    private Quaternion m_currentRotation;


    public static Turntable instance
    {
        get;
        private set;
    }

    public void SubscribeToGameFlowSignals()
    {
        SignalManager.Instance.SubscribeToSignal( "StartTimer", EnableInput);
        SignalManager.Instance.SubscribeToSignal( "UnpauseGame", EnableInput);
        SignalManager.Instance.SubscribeToSignal( "PauseGame", DisableInput);
        SignalManager.Instance.SubscribeToSignal( "GameOver", DisableInput);
    }

    private void UnsubscribeToGameFlowSignals()
    {
        SignalManager.Instance.UnsubscribeToSignal("StartTimer", EnableInput);
        SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
        SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
        SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
    }

    private bool enabledInput = false;

    private System.Collections.IEnumerator LateEnableInput(System.Action call)
    {
        yield return null;
        // The delegate runs one frame after the coroutine starts.
        call?.Invoke();
    }

    public void EnableInput()
    {
        Debug.Log("EnableInput");

        // Coroutines only run on an active object, so the object is activated before the delayed
        // change is scheduled.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(LateEnableInput(() => { enabledInput = true; }));
    }

    public void DisableInput()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(LateEnableInput(() => { enabledInput = false; }));
    }

    private void Awake()
    {
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

        SubscribeToGameFlowSignals();

        m_currentRotation = transform.rotation;

        instance = this;
    }

    private void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        UnsubscribeToGameFlowSignals();
    }

    private void Update()
    {
        // Example: with m_requiredInput at 0.5, an axis value of -0.7 gives -1 and 0.3 gives 0.
        float inputDirection = Mathf.Abs(m_currentInput) > m_requiredInput ? Mathf.Sign(m_currentInput) : 0f;

        // Check if input direction was changed and rotate the table.
        if (inputDirection != m_currentInputDirection)
        {
            m_currentInputDirection = inputDirection;

            if (inputDirection != 0f)
            {
                // Stops a running turn. The new turn starts from the previous target held in
                // m_currentRotation, not from the table's current angle.
                StopAllCoroutines();
                StartCoroutine(cRotate(m_currentInputDirection));
            }
        }
    }

    private System.Collections.IEnumerator cRotate(float direction)
    {
        // Left-multiplying applies the quarter turn about world up: direction 1 adds 90 degrees
        // and -1 subtracts 90.
        m_currentRotation = Quaternion.AngleAxis(90f * direction, Vector3.up) * m_currentRotation;
        // The coroutine stays alive until the DOTween rotation completes.
        yield return transform.DORotateQuaternion(m_currentRotation, m_rotateTime).WaitForCompletion();
    }

    private void OnInputEvent(InputEvent i_InputEvent)
    {
        if (!enabledInput)
            return;

        if (i_InputEvent.playerIndex != m_playerIndex)
            return;

        if (i_InputEvent.control.id == InputControl.eID.JOYSTICK)
        {
            // Only the x axis is kept. Events from other controls leave the last value in place,
            // so the table keeps the last joystick reading.
            m_currentInput = i_InputEvent.control.cast<Joystick>().axis.x;
        }
    }

}
