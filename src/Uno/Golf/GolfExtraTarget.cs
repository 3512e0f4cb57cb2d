/*
 * Sets any attached spline animator's tVal to a random value between the serialized minimum and
 * maximum on wake. DestroyTarget does nothing here; subclasses can override it.
 */
using UnityEngine;
using SplineKitPro;


namespace Uno.Golf
{
	public class GolfExtraTarget : MonoBehaviour
	{
		[SerializeField]
		protected float m_maxTValStart = 1;

		[SerializeField]
		protected float m_minTValStart = 0;

		public virtual void Awake()
		{
			SKSplineAnimator splineAnimator = GetComponent<SKSplineAnimator>();
			if (splineAnimator)
			{
				splineAnimator.tVal = Random.Range(m_minTValStart, m_maxTValStart);
			}
		}

		public virtual void DestroyTarget()
		{
		}
	}
}
