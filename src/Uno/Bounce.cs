/*
 * Each frame, sets the object's local position to a sine wave on Y around a raised centre, forcing
 * local X and Z to zero.
 */
using UnityEngine;

namespace Uno
{
    public class Bounce : MonoBehaviour
    {
        [SerializeField]
        [Range(-5, 5)]
        private float m_offset = 1.0f;
        [SerializeField]
        [Range(0, 30)]
        private float m_amplitude;
        [SerializeField]
        [Range(0, 30)]
        private float m_rate = 10;
        [SerializeField]
        [Range(0, 1)]
        private float m_scale = 1.0f;

        private Vector3 m_startPosition;

        private void Start()
        {
            
        }

        private void Update()
        {
            // Worked example: amplitude 2, scale 0.5 and offset 1 give a width of 1, so y swings
            // between 1 and 3 around 2. m_rate is the angular speed in radians per second.
            float width = m_amplitude * m_scale;
            float y = width * Mathf.Sin(m_rate * Time.time) + width * 2.0f * m_offset;
            Vector3 newPosition = new Vector3(0.0f, y, 0.0f);
            transform.localPosition = newPosition;
        }
    }
}
