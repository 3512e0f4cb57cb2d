/*
 * Each UpdateField call reads the field's current Vector3, adds joystick x to y and joystick y to
 * z, scaled by rate and frame time, and writes it back; x is never changed.
 */
using UnityEngine;

namespace Uno
{
    public class FieldDebugVector3 : FieldDebug
    {
        [HeaderAttribute("Vector3 Adjustment")]
        [SerializeField]
        private float m_adjustRate = 1.0f;

        private Vector3 m_value;

        protected override void UpdateField()
        {
            m_value = (Vector3)GetValue();
            m_value.y += m_joystick.x * m_adjustRate * Time.deltaTime;
            m_value.z += m_joystick.y * m_adjustRate * Time.deltaTime;
            SetValue(m_value);
        }
    }
}
