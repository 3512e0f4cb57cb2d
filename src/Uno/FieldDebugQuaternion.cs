/*
 * Rotates a quaternion member by joystick input each frame: stick Y pitches about X with its sign
 * inverted, and stick X yaws about Y.
 */
using UnityEngine;

namespace Uno
{
    public class FieldDebugQuaternion : FieldDebug
    {
        [Header("Quaternion Adjustment")]
        [SerializeField]
        private float m_adjustRate = 1.0f;

        private Quaternion m_value;

        protected override void UpdateField()
        {
            m_value = (Quaternion)GetValue();
            Vector3 euler = Vector3.zero;
            euler.x = -m_joystick.y * m_adjustRate * Time.deltaTime;
            euler.y = m_joystick.x * m_adjustRate * Time.deltaTime;
            // Multiplying on the left applies the step about fixed axes, not the value's own local
            // axes.
            m_value = Quaternion.Euler(euler) * m_value;
            SetValue(m_value);
        }

        protected override void DisplayField()
        {
            // m_value is set by UpdateField, which Update runs just before this.
            m_displayText.text = GetName() + ": " + m_value.eulerAngles + "\nOriginal: " + ((Quaternion)m_originalValue).eulerAngles;
        }
    }
}
