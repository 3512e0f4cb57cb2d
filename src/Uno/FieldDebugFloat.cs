/*
 * Nudges a float member by the joystick's X axis, scaled by rate and frame time and clamped to a
 * range, then shows it rounded to a precision step.
 */
using UnityEngine;

namespace Uno
{
    public class FieldDebugFloat : FieldDebug
    {
        [Header("Float Adjustment")]
        [SerializeField]
        private float m_minValue;
        [SerializeField]
        private float m_maxValue = float.PositiveInfinity;
        [SerializeField]
        private float m_adjustRate = 1.0f;
        [SerializeField]
        private float m_displayPrecision = 0.001f;

        private float m_value;

        protected override void UpdateField()
        {
            m_value = (float)GetValue();
            // Full right stick with rate 2 at 60 fps adds about 0.033 per frame, and the result is
            // clamped before it is written.
            m_value = Mathf.Clamp(m_value + (m_joystick.x * m_adjustRate * Time.deltaTime), m_minValue, m_maxValue);
            SetValue(m_value);
        }

        protected override void DisplayField()
        {
            float value = (float)GetValue();
            // With precision 0.01, a value of 1.23456 shows as 1.23, though float noise can add
            // trailing digits.
            m_displayText.text = GetName() + ": " + Mathf.Round(value / m_displayPrecision) * m_displayPrecision + "\nOriginal: " + m_originalValue;
        }
    }
}
