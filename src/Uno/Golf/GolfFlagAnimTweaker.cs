/*
 * Gives one flag mesh a random wave speed on wake. It skips child 0, then sets _WaveSpeed within
 * the serialized range on the first child active in the hierarchy, and stops there.
 */
using UnityEngine;

namespace Uno.Golf
{
	public class GolfFlagAnimTweaker : MonoBehaviour
	{
		[SerializeField]
		private float m_minSpeed = 2.5f;

		[SerializeField]
		private float m_maxSpeed = 3.0f;

		void Awake()
		{
			int numChildren = transform.childCount;
			for (int i = 1; i < numChildren; ++i)
			{
				Transform child = transform.GetChild(i);
				if (child.gameObject.activeInHierarchy)
				{
					child.GetComponent<Renderer>().material.SetFloat("_WaveSpeed", Random.Range(m_minSpeed, m_maxSpeed));
					return;
				}
			}
		}
	}
}
