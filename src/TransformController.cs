/*
 * Moves this object by joystick input signals and snaps it back to its start position when the
 * trigger button is pressed. It subscribes in Awake and unsubscribes in OnDestroy, so it keeps
 * reacting while disabled.
 */
using Uno;
using UnityEngine;

public class TransformController : MonoBehaviour
{
    private Vector3 m_startPosition;

    // Use this for initialization
    void Awake()
    {
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        // The start position is the world position at Awake.
        m_startPosition = gameObject.transform.position;
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    private void OnInputEvent(InputEvent inputEvent)
    {
        if(inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
        {
            gameObject.transform.position = m_startPosition;
        }
        if( inputEvent.id == InputEvent.eID.JOYSTICK)
        {
            Vector2 value = InputControl.cast<Joystick>(inputEvent.control).axis;

            // Dead zone: axis values strictly between -0.1 and 0.1 count as zero.
            value.x = (value.x < 0.1f && value.x > -0.1f) ? 0.0f : value.x;
            value.y = (value.y < 0.1f && value.y > -0.1f) ? 0.0f : value.y;
            // Joystick x moves along world z and y along world y, up to 0.05 units per event.
            gameObject.transform.position = gameObject.transform.position + new Vector3(0.0f, value.y, value.x) * 0.05f;
        }

    }
}
