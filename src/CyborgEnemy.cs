/*
 * Base class for enemies. Awake subscribes to the pause and unpause signals and OnDestroy removes
 * those subscriptions. Start runs StartAI, then SecondStart, then applies the rotation offset.
 * Every frame, Update passes the pause flag to the subclass's SetAIEnabled, so a subclass's pause
 * behavior is set there rather than through the signals.
 */
using UnityEngine;

public abstract class CyborgEnemy : MonoBehaviour
{
    public Vector3 objective;
    public Vector3 rotationOffset;
    public int health;
    public float speed;

    [HideInInspector]
    public LayerMask layermask;

    /// <summary>
    /// Static, so a single pause signal freezes every enemy at once, and every enemy shares the
    /// same flag.
    /// </summary>
    private static bool paused;

    public abstract void StartAI();
    public abstract void SecondStart();
    public abstract void SetAIEnabled(bool aiEnabled);

    public void Awake()
    {
        Uno.SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
        Uno.SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
    }

    public void OnDestroy()
    {
        Uno.SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
        Uno.SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
    }

    void Start()
    {
        StartAI();
        SecondStart();
        // The rotation offset is set after both start hooks, so it overrides any rotation they
        // apply.
        transform.localRotation = Quaternion.Euler(rotationOffset);
    }

    private void Update()
    {
        SetAIEnabled(!paused);
    }

    private void OnPause()
    {
        if (!paused)
        {
            paused = true;
        }
    }

    private void OnResume()
    {
        if (paused)
        {
            paused = false;
        }
    }
}
