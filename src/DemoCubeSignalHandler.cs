/*
 * Recolors every child renderer through the demo signals and, for the color-and-scale signal, also
 * rescales this object. Handlers are subscribed while the component is enabled and removed on
 * disable, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DemoCubeSignalHandler : MonoBehaviour
{
  /// <summary>
  /// Reference scale for the color-and-scale signal, so repeated signals replace the scale instead
  /// of compounding it.
  /// </summary>
  Vector3 m_baseScale;
	/// <summary>
	/// m_baseScale is recaptured and the signals subscribed each time the component is enabled.
	/// </summary>
  private void OnEnable()
  {
    m_baseScale = transform.localScale;
    DemoSignalManager.Instance.SubscribeToSignal(DemoSignalManager.kSignalRed, OnSignalRed);
    DemoSignalManager.Instance.SubscribeToSignal<Color>(DemoSignalManager.kSignalColor, OnSignalColor);
    DemoSignalManager.Instance.SubscribeToSignal<Color, Vector3>(DemoSignalManager.kSignalColorAndScale, OnSignalColorAndScale);
  }

  private void OnDisable()
  {
    DemoSignalManager.Instance.UnsubscribeToSignal(DemoSignalManager.kSignalRed, OnSignalRed);
    DemoSignalManager.Instance.UnsubscribeToSignal<Color>(DemoSignalManager.kSignalColor, OnSignalColor);
    DemoSignalManager.Instance.UnsubscribeToSignal<Color, Vector3>(DemoSignalManager.kSignalColorAndScale, OnSignalColorAndScale);
  }

  private void OnSignalRed()
  {
    Renderer[] renderers = GetComponentsInChildren<Renderer>();
    for (int i = 0; i < renderers.Length; i++)
    {
      // This edits the shared material asset, so every renderer using that material changes too.
      renderers[i].sharedMaterial.shader = Shader.Find("Specular");
      renderers[i].sharedMaterial.SetColor("_Color", Color.red);
    }
  }

  private void OnSignalColor(Color color)
  {
    Renderer[] renderers = GetComponentsInChildren<Renderer>();
    for (int i = 0; i < renderers.Length; i++)
    {
      // Same shader swap as the red handler, but with the signal's color.
      renderers[i].sharedMaterial.shader = Shader.Find("Specular");
      renderers[i].sharedMaterial.SetColor("_Color", color);
    }
  }

  private void OnSignalColorAndScale(Color color, Vector3 scale)
  {
    OnSignalColor(color);
    // Component-wise product with the base scale, e.g. base (2,1,1) times (0.5,3,1) gives (1,3,1).
    transform.localScale = new Vector3(m_baseScale.x * scale.x, m_baseScale.y * scale.y, m_baseScale.z * scale.z);
  }
}
