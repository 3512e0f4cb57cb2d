/*
 * Moves a meter object to a height taken from a given position; the last instance to run Awake is
 * reachable through the static instance property.
 */
using UnityEngine;

namespace Uno.StackAttack
{
    public class Meter : MonoBehaviour
    {
        [SerializeField] private GameObject m_meter;
        [SerializeField] private GameObject m_topLocator;
        [SerializeField] private GameObject m_bottomLocator;
        
        public static Meter instance
        {
            get { return m_instance; }
        }
        private static Meter m_instance;

        void Awake()
        {
            m_instance = this;
        }

        void Update()
        {
        }
        
        public void SetMeter(Vector3 position)
        {
            // For example, a position at y 12 with the bottom locator at 2 gives 10, and the meter
            // is placed at y 5.
            float y = position.y - m_bottomLocator.transform.position.y;
            Vector3 pos = m_meter.transform.position;
            pos.y = y - 5;
            m_meter.transform.position = pos;
        }

    }
}
