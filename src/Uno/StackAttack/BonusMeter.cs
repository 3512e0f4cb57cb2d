/*
 * Finds the score multiplier for a height from the marker objects among its children. Other code
 * reaches it through a static instance set in Awake.
 */
using UnityEngine;

namespace Uno.StackAttack
{
    public class BonusMeter : MonoBehaviour
    {
        private BonusMarker[] m_markers;

        private static BonusMeter m_instance;
        public static BonusMeter instance
        {
            get { return m_instance; }
        }

        private void Awake()
        {
            m_instance = this;
        }

        private void Start()
        {
            m_markers = GetComponentsInChildren<BonusMarker>();
        }

        /// <summary>
        /// Picks the highest marker strictly below position.y and returns its bonus, or 1 if no
        /// marker is below. For example, with markers at y 2, 5 and 9 and a position at y 7, the
        /// marker at 5 is chosen.
        /// </summary>
        public int GetBonus(Vector3 position)
        {
            int      bonus  = 1;
            BonusMarker marker = null;
            for( int i = 0; i < m_markers.Length; i++ )
            {
                if( m_markers[ i ].transform.position.y < position.y )
                {
                    marker = ( marker != null && marker.transform.position.y > m_markers[ i ].transform.position.y ) ? marker : m_markers[ i ];
                }
            }
            if( marker != null )
            {
                bonus = marker.bonus;
            }
            return bonus;
        }
    }
}
