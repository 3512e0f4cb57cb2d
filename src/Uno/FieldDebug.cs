/*
 * Base for in-game tweak tools that read and write one named field or property of a chosen
 * component by reflection. Start looks up the member and stores its original value. Pressing the
 * activate key makes this instance the single static current tool. Only that instance runs its
 * subclass's UpdateField each frame and refreshes its display text. Joystick input arrives as
 * "InputEvent" signals and is kept in m_joystick for subclasses.
 */
using UnityEngine;
using System;
using System.Reflection;
using TMPro;

namespace Uno
{
    public abstract class FieldDebug : MonoBehaviour
    {
        [Tooltip("The component whose field we are adjusting")]
        [SerializeField]
        protected Component m_component;

        [Tooltip("The name of the field being adjusted")]
        [SerializeField]
        protected string m_fieldName;

        [Tooltip("The key used to make this debug tool active")]
        [SerializeField]
        protected KeyCode m_activateKey;

        [Tooltip("Diplays debug output")]
        [SerializeField]
        protected TextMeshPro m_displayText;

        protected Vector2 m_joystick;
        protected bool m_joystickPressed;
        protected bool m_aDown, m_bDown, m_xDown, m_yDown;

        protected FieldInfo m_field;
        protected PropertyInfo m_property;
        protected object m_originalValue;

        /// <summary>
        /// Shared by every subclass, so activating one tool takes focus from all others.
        /// </summary>
        protected static FieldDebug m_currentDebug;
        /// <summary>
        /// Finds public and private members, but only instance ones.
        /// </summary>
        private static BindingFlags m_flags = BindingFlags.Public |
                                              BindingFlags.NonPublic |
                                              BindingFlags.Instance;

        protected abstract void UpdateField();

        private void Start()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            Type type = m_component.GetType();
            // A field of that name wins, and the property is read only when no field exists.
            // m_fieldName must name one or the other on the component's runtime type.
            m_field = type.GetField(m_fieldName, m_flags);
            m_property = type.GetProperty(m_fieldName, m_flags);
            m_originalValue = m_field != null ? m_field.GetValue(m_component) : m_property.GetValue(m_component, null);
        }

        private void Update()
        {
            // There is no toggle off here; pressing another tool's key moves the focus.
            if (Input.GetKeyDown(m_activateKey))
            {
                m_currentDebug = this;
            }

            if (m_currentDebug == this)
            {
                UpdateField();

                if (m_displayText)
                {
                    DisplayField();
                }
            }
        }

        protected object GetValue()
        {
            return m_field != null ? m_field.GetValue(m_component) : m_property.GetValue(m_component, null);
        }

        protected void SetValue(object value)
        {
            if (m_field != null)
            {
                m_field.SetValue(m_component, value);
            }
            else
            {
                m_property.SetValue(m_component, value, null);
            }
        }

        protected string GetName()
        {
            return m_field != null ? m_field.Name : m_property.Name;
        }

        protected virtual void DisplayField()
        {
            m_displayText.text = GetName() + ": " + GetValue() + "\nOriginal: " + m_originalValue;
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            // Only the current tool takes input, and only from joystick events.
            if (m_currentDebug != this || inputEvent.control.id != InputControl.eID.JOYSTICK)
            {
                return;
            }

            // The last axis value is kept until the next event, so a stick held off-centre keeps
            // adjusting every frame.
            m_joystick = InputControl.cast<Joystick>(inputEvent.control).axis;
        }
    }
}
