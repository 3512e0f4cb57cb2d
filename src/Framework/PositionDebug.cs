/*
 * Moves this object from joystick input and shows its position on an optional text mesh. Input
 * arrives through the signal manager, subscribed from Awake until OnDestroy, and only joystick
 * events overwrite the stored axis, which then persists until the next joystick event. Each frame
 * that axis, scaled per component by the movement mask and by speed times frame time, is added to
 * the local position.
 */
namespace Framework
{
    using UnityEngine;
    using Uno;

    public class PositionDebug : MonoBehaviour
    {
        // Editor Values
        [SerializeField]
        private TextMesh m_debugText;
        [SerializeField]
        private Vector3 m_movement;
        [SerializeField]
        private float m_moveSpeed;
        [SerializeField]
        private bool m_local;

        // Private Data
        Vector3 m_Input;

        // Unity Callbacks
        //----------------------------------------------------------------------
        private void Awake()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void Update()
        {
            // A squared length above 0.05 means an axis length above about 0.224, which acts as a
            // dead zone.
            if( Mathf.Abs(m_Input.sqrMagnitude) > 0.05f )
            {
                transform.localPosition += Vector3.Scale(m_movement,  m_Input) * (m_moveSpeed * Time.deltaTime);
            }

            if (m_debugText != null)
            {
                Vector3 debugPos = m_local ? transform.localPosition : transform.position;
                m_debugText.text = "Pos: " + debugPos.ToString("F3");
            }
        }

        void OnInputEvent(InputEvent i_InputEvent)
        {
            if (i_InputEvent.control.id == InputControl.eID.JOYSTICK)
            {
                m_Input = InputControl.cast<Joystick>(i_InputEvent.control).axis;
            }
        }
    }
}
