/*
 * Animates a player platform's joystick and button from input signals. One frame after Awake it
 * subscribes to InputEvent. OnInputEvent stores the trigger state and tilts m_Stick from the
 * joystick axis, while Update starts the button-press animation whenever the trigger is held and
 * the previous press has finished.
 */
namespace CopterCapture
{
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class PlayerPlatformController : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Stick;
        [SerializeField] protected GameObject m_Button;

        protected bool m_GameTime;
        protected bool m_TriggerPressed;
        /// <summary>
        /// Cleared while the press coroutine runs, so only one press animation plays at a time.
        /// </summary>
        protected bool m_ButtonUp = true;

        protected Vector2 m_Analog;
        
        private void Awake()
        {
            StartCoroutine(cSafeStart());
        }
        private IEnumerator cSafeStart()
        {
            yield return null;
            Startup();
        }

        void Startup()
        {
            //Signal manager for input event
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            m_GameTime = true;
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void Update()
        {
            // Holding the trigger repeats the press every 0.5 seconds, the length of one press
            // cycle.
            if(m_GameTime && m_TriggerPressed && m_ButtonUp && m_Button != null)
            {
                StartCoroutine(cButtonPress());
            }
        }

        /// <summary>
        /// Joystick or Trigger special event.
        /// </summary>
        /// <param name="inputEvent">The input event</param>
        void OnInputEvent(InputEvent inputEvent)
        {
            //change triggers
            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
            {
                m_TriggerPressed = inputEvent.control.cast<TriggerButton>().state == Button.eState.PRESSED;
            }

            if (inputEvent.id == InputEvent.eID.JOYSTICK && m_GameTime)
            {
                var analog = inputEvent.control.cast<Joystick>().axis;
                // Axis values are scaled to degrees, so an axis value of 1 gives a 15-degree tilt.
                // The y axis pitches around x, and the x axis rolls around z with its sign
                // flipped.
                m_Analog.x = analog.x * 15f;
                m_Analog.y = analog.y * 15f;

                Quaternion target = Quaternion.Euler(new Vector3(m_Analog.y, 0, -m_Analog.x));
                m_Stick.transform.rotation = target;
            }
        }

        IEnumerator cButtonPress()
        {
            //Has to be down at this point
            m_ButtonUp = false;
            // The resting position is captured at the start of each press and restored afterwards,
            // so the button returns to where it stood when the press began.
            Vector3 pos = m_Button.transform.position;
            m_Button.transform.DOMove(new Vector3(pos.x, pos.y - 0.15f, pos.z), 0.1f);
            yield return new WaitForSeconds(0.3f);
            m_Button.transform.DOMove(new Vector3(pos.x, pos.y, pos.z), 0.1f);
            yield return new WaitForSeconds(0.2f);
            m_ButtonUp = true;
        }
    }
}
