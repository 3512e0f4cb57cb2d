/*
 * Lets demo signals switch the Light on this GameObject on, off or toggle it. It subscribes while
 * enabled and runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DemoLightSignalHandler : MonoBehaviour
{
	/// <summary>
	/// Subscribes on each enable and unsubscribes on each disable.
	/// </summary>
  private void OnEnable()
  {
    DemoSignalManager.Instance.SubscribeToSignal(DemoSignalManager.kToggleLight, OnToggleLight);
    DemoSignalManager.Instance.SubscribeToSignal<bool>(DemoSignalManager.kEnableLight, OnEnableLight);
  }

  private void OnDisable()
  {
    DemoSignalManager.Instance.UnsubscribeToSignal(DemoSignalManager.kToggleLight, OnToggleLight);
    DemoSignalManager.Instance.UnsubscribeToSignal<bool>(DemoSignalManager.kEnableLight, OnEnableLight);
  }

  private void OnToggleLight()
  {
    // Inverts the Light's current enabled state, looking the Light up again on each call.
    GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
  }

  private void OnEnableLight(bool enable)
  {
    // Sets the enabled state directly, so repeated identical signals have no further effect.
    GetComponent<Light>().enabled = enable;
  } 
}
