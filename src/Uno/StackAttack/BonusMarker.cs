/*
 * Holds a score multiplier, 1 to 10 in the inspector, for one marker on the bonus meter.
 */
using UnityEngine;

namespace Uno.StackAttack
{
    public class BonusMarker : MonoBehaviour
    {
        [SerializeField]
        [Range(1, 10)]
        private int m_bonus = 1;

        public int bonus
        {
            get { return m_bonus; }
        }
    }
}
