/*
 * Picks one of five hole lists at random on Start and turns on every hole in it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Golf
{
	public class GolfHolePicker : MonoBehaviour
	{
		[SerializeField]
		List<GolfHoleLinker> m_course1 = new List<GolfHoleLinker>();
		[SerializeField]
		List<GolfHoleLinker> m_course2 = new List<GolfHoleLinker>();
		[SerializeField]
		List<GolfHoleLinker> m_course3 = new List<GolfHoleLinker>();
		[SerializeField]
		List<GolfHoleLinker> m_course4 = new List<GolfHoleLinker>();
		[SerializeField]
		List<GolfHoleLinker> m_course5 = new List<GolfHoleLinker>();

		void Start()
		{
			// The integer overload excludes the upper bound, so courseIdx is 0 to 4. The default
			// branch covers 4 and selects m_course5.
			int courseIdx = Random.Range(0, 5);

			print("Picked course: " + courseIdx);

			switch (courseIdx)
            {
				case 0:
					UnlockCourse(m_course1);
					break;
				case 1:
					UnlockCourse(m_course2);
					break;
				case 2:
					UnlockCourse(m_course3);
					break;
				case 3:
					UnlockCourse(m_course4);
					break;
				default:
					UnlockCourse(m_course5);
					break;
			}
        }

		void UnlockCourse(List<GolfHoleLinker> _list)
        {
			for (int i = 0; i < _list.Count; ++i)
            {
				_list[i].TurnOnHole();
            }
        }
	}
}
