/*
 * Moves the object around its starting local position. X follows a cosine and y and z follow
 * sines, each with its own rate and range. With m_zRange at its default of 0, the path stays in
 * the local XY plane.
 */
using UnityEngine;

namespace Uno
{
	public class CharacterGazeTester : MonoBehaviour
	{
		/*
		####################################################################
		[SECTION] INSPECTOR DATA
		####################################################################
		*/

		[SerializeField] [Range(0, 5)] private float m_xRange = 2.0f;
		[SerializeField] [Range(0, 5)] private float m_xRate = 2.0f;
		[SerializeField] [Range(0, 5)] private float m_yRange = 2.0f;
		[SerializeField] [Range(0, 5)] private float m_yRate = 2.0f;
		[SerializeField] [Range(0, 5)] private float m_zRate = 2.0f;
		[SerializeField] [Range(0, 5)] private float m_zRange = 0.0f;

		private Vector3 m_initialPosition;

		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Start()
		{
			// The start position is captured once here; every offset is added to this fixed point,
			// so the path does not drift.
			m_initialPosition = transform.localPosition;
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/
		private void Update()
		{
			// The rate is in radians per second of Time.time and the range is the amplitude. With
			// rate 2 the period is pi, about 3.14 seconds, and with range 2, x swings between -2
			// and +2.
			float xValue = Mathf.Cos(Time.time * m_xRate) * m_xRange;
			float yValue = Mathf.Sin(Time.time * m_yRate) * m_yRange;
			float zValue = Mathf.Sin(Time.time * m_zRate) * m_zRange;

			// Assigning localPosition outright each frame overrides any other change to this
			// object's local position.
			transform.localPosition = m_initialPosition + new Vector3( xValue, yValue, zValue);
		}
	}
}
