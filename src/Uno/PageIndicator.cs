/*
 * Lays out a centred row of page dots, marks the current page with a separate filled dot and shows
 * the left and right arrows only where another page exists. Awake records the template dot's
 * position, so it must run before Initialize. Initialize reuses the template as dot 0, clones more
 * dots when needed and keeps them for later calls, hiding any surplus. SetCurrentPage only moves
 * the filled dot and refreshes the arrows, so it relies on an earlier Initialize having built a
 * dot for that index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class PageIndicator : MonoBehaviour
	{
		[SerializeField] 	float				m_PageIndicatorPadding = 0.22f;
		[SerializeField]	GameObject			m_PageIndicator;
		[SerializeField]	GameObject			m_FilledPageIndicator;
		[SerializeField]	GameObject			m_LeftArrow;
		[SerializeField]	GameObject			m_RightArrow;

		Vector3								m_OriginalPosition;
		List<GameObject>					m_PageIndicatorInstances;

		/// <summary>
		/// Counts active dots, not the total passed to Initialize, so it is 0 when a single page
		/// hides its dot.
		/// </summary>
		public int NumPages
		{
			get
			{
				int numPages = 0;
				for (int i = 0; i < m_PageIndicatorInstances.Count; i++)
				{
					if (m_PageIndicatorInstances[i].activeSelf)
						numPages++;
				}
				return numPages;
			}
		}

		void Awake()
		{
			m_OriginalPosition = m_PageIndicator.transform.localPosition;
		}

		public void Initialize( int totalPages, int currentPage = 0 )
		{
			// Zero or negative page counts are treated as one page.
			totalPages = Mathf.Max(1, totalPages);

			if (m_PageIndicatorInstances != null)
			{
				// Dots left over from an earlier, larger call are hidden; index 0 is the template
				// and the loop below handles it.
				for (int i = 1; i < m_PageIndicatorInstances.Count; i++)
				{
					m_PageIndicatorInstances[i].SetActive(false);
				}
			}
			else
			{
				m_PageIndicatorInstances = new List<GameObject>(totalPages);
				m_PageIndicatorInstances.Add(m_PageIndicator);
			}

			Vector3 position = m_OriginalPosition;
			// Centres the row on x = 0: with 3 pages and padding 0.22 the dots sit at -0.22, 0 and
			// 0.22.
			position.x = -m_PageIndicatorPadding * ((totalPages - 1f) / 2f);

			for (int i = 0; i < totalPages; i++)
			{
				GameObject indicator;
				if (i < m_PageIndicatorInstances.Count)
				{
					indicator = m_PageIndicatorInstances[i];
					indicator.SetActive(true);
				}
				else
				{
					indicator = Instantiate(m_PageIndicator, m_PageIndicator.transform.parent);
					m_PageIndicatorInstances.Add(indicator);
				}

				indicator.transform.localScale = m_PageIndicator.transform.localScale;
				indicator.transform.localPosition = position;
				position.x += m_PageIndicatorPadding;
				// A single page hides its only dot, which makes NumPages 0 and keeps both arrows
				// hidden.
				indicator.SetActive(totalPages > 1);
			}

			// A current page past the end is moved to the last page.
			if (currentPage >= totalPages)
				currentPage = totalPages - 1;

			m_FilledPageIndicator.transform.localPosition = m_PageIndicatorInstances[currentPage].transform.localPosition;
			m_FilledPageIndicator.SetActive(totalPages > 1);

			RefreshArrows(currentPage);
		}

		public void SetCurrentPage( int pageIndex )
		{
			m_FilledPageIndicator.transform.localPosition = m_PageIndicatorInstances[pageIndex].transform.localPosition;
			RefreshArrows(pageIndex);
		}

		void RefreshArrows( int pageIndex )
		{
			if (m_LeftArrow != null)
				m_LeftArrow.SetActive(pageIndex > 0);

			if (m_RightArrow)
				m_RightArrow.SetActive(pageIndex < NumPages - 1);
		}
	}
}
