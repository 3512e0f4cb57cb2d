/*
 * Each time a Player-tagged object enters the trigger, spawns a points display at the gate's
 * position carrying the gate's value.
 */
using UnityEngine;

namespace Uno
{
    public class SnowGate : MonoBehaviour
    {
        [SerializeField]
        private int m_value = 100;
        [SerializeField]
        private PointsTextNew m_points;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                // Fires on every entry, so passing back through spawns another display.
                PointsTextNew pointsInstance = Instantiate(m_points, transform.position, Quaternion.identity);
                pointsInstance.points = m_value;
            }
        }
    }
}
