/*
 * Debug helper that scales this object along m_scaleAxis from joystick input received as signals
 * and shows the current scale in a TextMesh.
 */
using UnityEngine;
using Uno;

namespace Framework
{
    public class ScaleDebug : MonoBehaviour
    {
        [SerializeField] private Vector3 m_scaleAxis = Vector3.right;
        [SerializeField] private TextMesh m_debugText;
        [SerializeField] private float m_scaleSpeed;

        private Vector2 m_Input;

        private void Awake()
        {
            // Subscribed for the object's whole life, not its enabled state, because the handler
            // is removed only in OnDestroy.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void Update()
        {
			// A 0.1 dead zone on x; beyond it the scale changes per second, so axis right, input
			// 0.5 and speed 2 add 1 to x each second.
			if( Mathf.Abs( m_Input.x ) > 0.1f )
				transform.localScale += m_scaleAxis * ( m_Input.x * m_scaleSpeed * Time.deltaTime );

			m_debugText.text = "Scale: " + transform.localScale.ToString( "F3" );
        }
	
        //-------------------------------------
        void OnInputEvent( InputEvent i_InputEvent )
        {
            // Only joystick controls update the stored input, and the last axis value persists
            // until the next joystick event.
            if( i_InputEvent.control.id == InputControl.eID.JOYSTICK)
	        {
		        m_Input = InputControl.cast<Joystick>(i_InputEvent.control).axis;
	        }
        }

    }
}
