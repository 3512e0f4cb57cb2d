/*
 * Moves the object around its starting local position in the local XY plane, with x following a
 * cosine and y a sine. Equal rates and equal ranges trace a circle of that radius. Unequal values
 * give an ellipse or a looping figure.
 */
using UnityEngine;

namespace Uno
{
	public class CircularMotion : MonoBehaviour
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

		private Vector3 m_initialPosition;

		/*
		####################################################################
		[SECTION-0] INITILIZATION
		####################################################################
		*/

		private void Start()
		{
			m_initialPosition = transform.localPosition;
		}

		/*
		####################################################################
		[SECTION-1] UPDATE
		####################################################################
		*/
		private void Update()
		{
			// At Time.time 0, cos gives 1 and sin gives 0, so the first frame places the object at
			// (+xRange, 0) from its start.
			float xValue = Mathf.Cos(Time.time * m_xRate) * m_xRange;
			float yValue = Mathf.Sin(Time.time * m_yRate) * m_yRange;

			transform.localPosition = m_initialPosition + new Vector3( xValue, yValue, 0);
		}
	}
}
