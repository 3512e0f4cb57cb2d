/*
 * Scrolls a renderer's texture while FlashTime is set. A "Ball" entering sets it for WaitTime
 * seconds, and Update then moves the main texture offset.
 */
using System.Collections;
using UnityEngine;

public class Light_Scroller : MonoBehaviour
{
	[SerializeField]
	private int WaitTime = 2;

	public float UScrollSpeed;

	public float VScrollSpeed;

	[SerializeField]
	private Renderer m_renderer;

	[SerializeField]
	private int m_materialIndex;

	private Vector2 m_cachedOffset = Vector2.zero;

	[SerializeField]
	private bool FlashTime;

	private IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			FlashTime = true;
			yield return new WaitForSeconds(WaitTime);
			FlashTime = false;
		}
	}

	private void Update()
	{
		if (m_renderer != null && FlashTime)
		{
			// The offset wraps into the range 0 to 1. For example, at Time.time 3.5 with speed 0.5
			// the value is 1.75, which becomes 0.75.
			m_cachedOffset.x = Time.time * UScrollSpeed % 1f;
			m_cachedOffset.y = Time.time * VScrollSpeed % 1f;
			// When FlashTime is false this is skipped, so the texture keeps its last offset rather
			// than resetting.
			m_renderer.materials[m_materialIndex].SetTextureOffset("_MainTex", m_cachedOffset);
		}
	}
}
