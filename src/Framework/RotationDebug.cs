/*
 * Rotates this object from joystick input and writes its rotation quaternion to a text mesh every
 * frame. Input arrives through the signal manager from Awake until OnDestroy, and only joystick
 * events replace the stored axis, which persists between events. Movement applies only while the
 * axis is outside the same 0.05 squared-length dead zone.
 */
namespace Framework
{
    using UnityEngine;
    using Uno;

    public class RotationDebug : MonoBehaviour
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
            if( Mathf.Abs(m_Input.sqrMagnitude) > 0.05f )
            {
                // The scaled input is used as Euler angles in degrees and applied around the
                // object's local axes.
                transform.Rotate(Vector3.Scale(m_movement,  m_Input) * (m_moveSpeed * Time.deltaTime));
            }

            // m_local chooses between the rotation relative to the parent and the world rotation.
            Quaternion debugRot = m_local ? transform.localRotation : transform.rotation;
            m_debugText.text = "Rot: " + debugRot.ToString("F3");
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
