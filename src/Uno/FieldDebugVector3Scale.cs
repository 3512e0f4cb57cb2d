/*
 * Adjusts only the length of a Vector3 field and keeps its direction: joystick x, times rate and
 * frame time, is added to the magnitude, and the normalized vector is rescaled to it.
 */
using UnityEngine;

namespace Uno
{
    public class FieldDebugVector3Scale : FieldDebug
    {
        [HeaderAttribute("Vector3 Adjustment")]
        [SerializeField]
        private float m_adjustRate = 1.0f;

        private Vector3 m_value;

        protected override void UpdateField()
        {
            m_value = (Vector3)GetValue();
            var scale = m_value.magnitude;
            scale += m_joystick.x * m_adjustRate * Time.deltaTime;
            SetValue(m_value.normalized * scale);
        }
    }
}
