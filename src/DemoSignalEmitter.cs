/*
 * Two seconds in, and every two seconds after, emits kEnableLight alternately false then true, and
 * follows each true with a random kSignalColor.
 */
using UnityEngine;

public class DemoSignalEmitter : MonoBehaviour
{
  /// <summary>
  /// Seconds left until the next emission; it is reset to 2 after each firing.
  /// </summary>
  float m_lightTimer = 2f;
  bool m_enableLight = false;

	// Update is called once per frame
  private void Update()
  {
    m_lightTimer -= Time.deltaTime;
    if (m_lightTimer <= 0f)
    {
      DemoSignalManager.Instance.EmitSignal(DemoSignalManager.kEnableLight, m_enableLight);
      if (m_enableLight)
      {
        Color color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        DemoSignalManager.Instance.EmitSignal(DemoSignalManager.kSignalColor, color);
      }
      m_enableLight = !m_enableLight;
      m_lightTimer = 2f;
    }
  }
}
