using UnityEngine;

[ExecuteInEditMode]
public class DemoLightSignalHandler : MonoBehaviour
{
	/// <summary>
	/// Start runs from here too, so subscribing happens on each enable.
	/// </summary>
	private void OnEnable()
	{
		Start();
	}

  private void Start()
  {
    DemoSignalManager.Instance.SubscribeToSignal(DemoSignalManager.kToggleLight, OnToggleLight);
    DemoSignalManager.Instance.SubscribeToSignal<bool>(DemoSignalManager.kEnableLight, OnEnableLight);
  }

  private void OnDestroy()
  {
    DemoSignalManager.Instance.UnsubscribeToSignal(DemoSignalManager.kToggleLight, OnToggleLight);
    DemoSignalManager.Instance.UnsubscribeToSignal<bool>(DemoSignalManager.kEnableLight, OnEnableLight);
  }

  private void OnToggleLight()
  {
    // Needs a Light on this object; toggling reads the current state, so two toggles restore it.
    GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
  }

  private void OnEnableLight(bool enable)
  {
    GetComponent<Light>().enabled = enable;
  } 
}
