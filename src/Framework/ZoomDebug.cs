/*
 * Debug helper that changes the camera's field of view from joystick signal input when m_useInput
 * is set, and shows the field of view in a TextMesh.
 */
using UnityEngine;
using Uno;

namespace Framework
{
    public class ZoomDebug : MonoBehaviour
    {
        [SerializeField] private TextMesh m_debugText;
        [SerializeField] private float m_zoomSpeed;
        [SerializeField] private bool m_useInput;

	    private Camera m_camera;
        private Vector2 m_Input;

        private void Awake()
        {
            // Needs a Camera on this same GameObject.
            m_camera = GetComponent<Camera>();
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void Update()
        {

			// Not scaled by deltaTime, so the change is per frame: input 0.5 and speed 1 at 60 fps
			// add 30 degrees a second.
			if( m_useInput && Mathf.Abs( m_Input.x ) > 0.1f )
			    m_camera.fieldOfView += m_Input.x * m_zoomSpeed;

			m_debugText.text = "FOV: " + m_camera.fieldOfView;
        }
	
        //-------------------------------------
        void OnInputEvent( InputEvent i_InputEvent )
        {
            if( i_InputEvent.control.id == InputControl.eID.JOYSTICK)
	        {
		        m_Input = InputControl.cast<Joystick>(i_InputEvent.control).axis;
	        }
        }

    }
}
