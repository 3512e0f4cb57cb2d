using UnityEngine;

/// <summary>
/// Adapter with automated register of catch events.
/// </summary>
public class EventSwitchListener : MonoBehaviour {
    [SerializeField] protected EventSwitch m_Switch;

    // Activate hooks
    void OnEnable() { m_Switch.On += OnSwitchOn; }
    /// <summary>
    /// Unsubscribing keeps m_Switch from calling a disabled listener. m_Switch must be assigned
    /// before this component is enabled.
    /// </summary>
    void OnDisable() { m_Switch.On -= OnSwitchOn; }

    // Virtual methods for children
    protected virtual void OnSwitchOn(GameObject activator) { }
}
