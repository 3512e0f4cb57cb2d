/*
 * Shows a different string from a serialized list each time the load screen opens, in an order
 * shuffled once in Awake.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
	public class LoadScreenUI : MonoBehaviour
	{
		[SerializeField] TextMeshPro	m_textMeshPro;
		[SerializeField] string[] 		m_text;

		int[] 							m_indices;
		int 							m_index;

		protected void Awake()
		{
			m_indices = new int[ m_text.Length ];
			for ( int i = 0; i < m_indices.Length; ++i )
				m_indices[i] = i;

			// Swaps one random pair per entry; m_text needs at least one string, or OnShow indexes
			// an empty array.
			for ( int i = 0; i < m_indices.Length; ++i )
			{
				int i0 = Random.Range(0, m_indices.Length);
				int i1 = Random.Range(0, m_indices.Length);
				int temp = m_indices[i0];
				m_indices[i0] = m_indices[i1];
				m_indices[i1] = temp;
			}

			m_index = 0;
		}

		public void OnShow(object parameter)
		{
			m_textMeshPro.text = m_text[m_indices[m_index]];
			m_index++;

			// After the last entry it wraps to the start and repeats the same shuffled order.
			if ( m_index >= m_indices.Length )
				m_index = 0;
		}
	}
}
