/*
 * Gives a point a fixed fraction of the way from a start transform to an end transform, and lets
 * the start trail a parent. m_maxStretch is the parent-to-start distance at construction.
 * KeepUpWithParent moves the start 10% toward the parent per call when it is farther than that,
 * and does nothing without a parent.
 */
using UnityEngine;

namespace Uno
{
	public class LinePosData
	{
		private Transform m_parent = null;
		private Transform m_start = null;
		private Transform m_end = null;
		private float m_percent = 0f;
		private float m_maxStretch = 0f;

		public LinePosData(Transform _parent, Transform _start, Transform _end, float _percent)
		{
			m_parent = _parent;
			m_start = _start;
			m_end = _end;
			m_percent = _percent;
			if (m_parent != null)
			{
				m_maxStretch = Vector3.Distance(_parent.position, _start.position);
			}
			else
			{
				m_maxStretch = 0;
			}
		}

		public Vector3 GetPointNow()
		{
			// Uses the current positions, so a percent of 0.5 gives today's midpoint each call.
			return Vector3.Lerp(m_start.position, m_end.position, m_percent);
		}

		public Quaternion LookAtParent(Vector3 _pos)
		{
			return Quaternion.LookRotation((m_start.position - _pos).normalized);
		}

		public void KeepUpWithParent()
		{
			if (m_parent != null)
			{
				if (Vector3.Distance(m_parent.position, m_start.position) > m_maxStretch)
				{
					m_start.position = Vector3.Lerp(m_start.position, m_parent.position, 0.1f);
				}
			}
		}
	}
}
