/*
 * Drives a display object through INACTIVE, IDLE and ACTIVE states: its renderers are hidden on
 * Awake, and it shows once a configured start action fires, which can be an input event, a named
 * signal or a timer. Start moves to IDLE one frame after the object starts and subscribes the
 * start handler. Play moves to ACTIVE, subscribes the stop handler or resets the stop timer, and
 * makes the display visible. Stop only raises a flag, and the next Update turns the display
 * INACTIVE and, by default, destroys it. OnDestroy unsubscribes using the same action settings
 * that chose the subscriptions.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

namespace Uno
{
	/// <summary>
	/// @class GameDisplay
	/// </summary>
	public class GameDisplay : MonoBehaviour
	{
        /// <summary>
        /// NONE means that route never fires, so Play or Stop must be called directly.
        /// </summary>
        public enum eAction
        {
            NONE,
            INPUT,
            SIGNAL,
            TIMER
        }

        public enum eState
        {
            INACTIVE,
            IDLE,
            ACTIVE
        }

        /// <summary>
        /// A joystick counts as pressed only when its axis magnitude exceeds this value.
        /// </summary>
        private const float JOYSTICK_THRESHOLD = 0.1f;

        [SerializeField]
        public eAction m_startAction;
        [SerializeField]
        public eAction m_stopAction;
        [SerializeField]
        public bool m_startOnAwake;

        /// <summary>
        /// Seconds to wait in IDLE before a TIMER start plays the display.
        /// </summary>
        [SerializeField]
        [Range(0f, 60f)]
        protected float m_startTime;
        [SerializeField]
        [Range(0f, 60f)]
        protected float m_stopTime = 5.0f;

        [SerializeField]
        protected InputEvent.eID m_startInputEvent;
        [SerializeField]
        protected Button.eState m_startInputState;
        [SerializeField]
        protected InputEvent.eID m_stopInputEvent;
        [SerializeField]
        protected Button.eState m_stopInputState;

        [SerializeField]
        protected string m_startSignalName;
        [SerializeField]
        protected string m_stopSignalName;

        [SerializeField]
        protected string m_text = "";

        /// <summary>
        /// These count down by Time.deltaTime each frame; the start timer is loaded in Start and
        /// the stop timer in Play.
        /// </summary>
        protected float m_startTimer;
        protected float m_stopTimer;

        [SerializeField]
        protected bool m_destroyOnStop = true;

        /// <summary>
        /// Set by Stop and handled at the end of the next Update.
        /// </summary>
        protected bool m_close;

        protected TextMeshPro m_textMeshPro;
        protected GameDisplay.eState m_state;

        /// <summary>
        /// A frame after it wakes, the display goes IDLE and listens for its start action.
        /// </summary>
        private IEnumerator Start()
        {
            // Until this frame passes the state stays INACTIVE, so Update doesn't count timers
            // down.
            yield return null;

            m_state = eState.IDLE;
            m_startTimer = m_startTime;

            switch (m_startAction)
            {
                case eAction.INPUT:
                    SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnStartInputEvent); break;
                case eAction.SIGNAL:
                    SignalManager.Instance.SubscribeToSignal(m_startSignalName, OnStartSignalEvent); break;
            }

            // Plays right after subscribing; a later start input or signal is then ignored,
            // because the handlers only act while IDLE.
            if (m_startOnAwake)
            {
                Play();
            }
        }

        public virtual void OnShow(object parameter = null)
        {
            // Turns back on the renderers hidden in Awake, including those on children.
            foreach (Component component in gameObject.GetComponentsInChildren(typeof(Renderer)))
            {
                ((Renderer)component).enabled = true;
            }

            //start playing the animations if they were multi-frame 
            Animator anim = GetComponent<Animator>();

            if (anim != null)
            {
                anim.enabled = true;
            }
        }

        protected virtual void Awake()
        {
            // Only hides renderers in play mode, so the object stays visible in the editor.
            if (Application.isPlaying)
            {
                foreach (Component component in gameObject.GetComponentsInChildren(typeof(Renderer)))
                {
                    ((Renderer)component).enabled = false;
                }
            }
        }

        /// <summary>
        /// Each handler is removed under the action it was chosen for; a subscription only exists
        /// if Start or Play added it.
        /// </summary>
        protected virtual void OnDestroy()
        {
            switch (m_startAction)
            {
                case eAction.INPUT:
                    SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnStartInputEvent); break;
                case eAction.SIGNAL:
                    SignalManager.Instance.UnsubscribeToSignal(m_startSignalName, OnStartSignalEvent); break;
            }

            switch (m_stopAction)
            {
                case eAction.INPUT:
                    SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnStopInputEvent); break;
                case eAction.SIGNAL:
                    SignalManager.Instance.UnsubscribeToSignal(m_stopSignalName, OnStopSignalEvent); break;
            }
        }


        public virtual void Initialize()
        {
        }

        protected virtual void Update()
        {
            switch (m_state)
            {
                case eState.IDLE:
                    {
                        switch (m_startAction)
                        {
                            case eAction.INPUT: break;
                            case eAction.SIGNAL: break;
                            case eAction.TIMER:
                                {
                                    // Example: with a 2-second start time the timer loses each
                                    // frame's delta, and Play runs on the first frame it reaches 0
                                    // or below.
                                    m_startTimer -= Time.deltaTime;

                                    if (m_startTimer <= 0f)
                                    {
                                        Play();
                                    }
                                }
                                break;
                        }
                    }
                    break;

                case eState.ACTIVE:
                    {
                        switch (m_stopAction)
                        {
                            case eAction.INPUT: break;
                            case eAction.SIGNAL: break;
                            case eAction.TIMER:
                                {
                                    m_stopTimer -= Time.deltaTime;

                                    if (m_stopTimer <= 0f)
                                    {
                                        Stop();
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }

            // Handled after the state switch, so a Stop from a handler or timer takes effect on
            // this frame's Update. Without destroy-on-stop the object stays, INACTIVE and with its
            // renderers as they were.
            if (Application.isPlaying && m_close)
            {
                m_close = false;
                m_state = eState.INACTIVE;
                if (m_destroyOnStop)
                {
                    Destroy(gameObject);
                }
            }

        }

        private void OnStartSignalEvent()
        {
            // Acting only while IDLE keeps repeated signals from replaying an active display.
            if (m_state == eState.IDLE)
            {
                Play();
            }
        }

        private void OnStopSignalEvent()
        {
            if (m_state == eState.ACTIVE)
            {
                Stop();
            }
        }

        private void OnStartInputEvent(InputEvent inputEvent)
        {
            if (inputEvent.id == m_startInputEvent && m_state == eState.IDLE)
            {
                bool startGame = false;

                // A button must be in the configured state. A joystick counts only when the
                // configured state is PRESSED and the stick is pushed past the threshold. Any
                // other control type never starts the display.
                switch (inputEvent.control.type)
                {
                    case InputControl.eType.BUTTON:
						startGame = InputControl.cast<Button>(inputEvent.control).state == m_startInputState;
						break;
                    case InputControl.eType.JOYSTICK:
						startGame = m_startInputState == Button.eState.PRESSED && InputControl.cast<Joystick>(inputEvent.control).axis.magnitude > JOYSTICK_THRESHOLD;
						break;
                }

                if (startGame)
                {
                    Play();
                }
            }
        }

        private void OnStopInputEvent(InputEvent inputEvent)
        {
            if (inputEvent.id == m_stopInputEvent && m_state == eState.ACTIVE)
            {
                bool stopGame = false;

                switch (inputEvent.control.type)
                {
                    case InputControl.eType.BUTTON:
                        stopGame = InputControl.cast<Button>(inputEvent.control).state == m_stopInputState;
                        break;
                    case InputControl.eType.JOYSTICK:
						stopGame = m_stopInputState == Button.eState.PRESSED && InputControl.cast<Joystick>(inputEvent.control).axis.magnitude > JOYSTICK_THRESHOLD;
						break;
                }

                if (stopGame)
                {
                    Stop();
                }
            }
        }

        public void Play()
        {
            // The stop handler is subscribed only here, so stop input is heard only after the
            // display has played; each Play also resets the stop timer.
            m_state = eState.ACTIVE;

            switch (m_stopAction)
            {
                case eAction.INPUT:
                    SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnStopInputEvent); break;
                case eAction.SIGNAL:
                    SignalManager.Instance.SubscribeToSignal(m_stopSignalName, OnStopSignalEvent); break;
                case eAction.TIMER:
                    m_stopTimer = m_stopTime; break;
            }

            // The child TextMeshPro is looked up once and then reused.
            if (m_textMeshPro == null)
            {
                m_textMeshPro = GetComponentInChildren<TextMeshPro>();
            }

            if (m_textMeshPro != null)
            {
                m_textMeshPro.text = m_text;
            }

            OnShow();
        }

        public void Stop()
        {
            // The actual shutdown waits for Update.
            m_close = true;
        }

        /// <summary>
        /// The callback runs m_stopTime seconds after this call, whatever the display's state; as
        /// with any Unity coroutine, it won't run if this object is destroyed or deactivated first.
        /// </summary>
        public void CallBackWhenDone(Action _callback)
        {
            StartCoroutine(CallBackOnCompleted(_callback));
        }

        private IEnumerator CallBackOnCompleted(Action _callback)
        {
            yield return new WaitForSeconds(m_stopTime);

            _callback.Invoke();
        }
	}
}
