namespace Uno
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// This is class represents the manager that controls all input devices in the session.
    /// </summary>
    public class InputManager : ManagerBase
    {
        /// <summary>
        /// This is the input device.
        /// </summary>
        private InputDevice                         m_inputDevice;

        /// <summary>
        /// These are the input events provided by this input manager.
        /// </summary>
        private List<InputEvent>                    m_events;

        /// <summary>
        /// This list is replaced in Initialize, so a reference taken before that call will not see
        /// later events.
        /// </summary>
        public List<InputEvent>                     events          { get { return m_events; }              }

        public InputDevice                          inputDevice     { get { return m_inputDevice; }         }

        public TiltFive.PlayerIndex                 PlayerIndex;
        public TiltFive.ControllerIndex             ControllerIndex;

        private static InputManager instance;
        public static InputManager Instance { get { return instance; } }

        /// <summary>
        /// This method is called when the manager is loaded.
        /// </summary>
        void Awake()
        {
            // Instance always points to the most recently awakened manager; a later one replaces
            // an earlier one.
            instance = this;
            m_events = new List<InputEvent>();
            // The coroutine runs synchronously up to its first yield, so the device and events
            // exist by the time Awake returns.
            StartCoroutine(Initialize());
        }

        /// <summary>
        /// This method initializes the manager.
        /// </summary>
        public override System.Collections.IEnumerator Initialize()
        {
            // PlayerIndex and ControllerIndex must be set before Awake, because the device and
            // every event are built from them here.
            m_inputDevice = new UnityInputDevice(PlayerIndex, ControllerIndex);
            m_inputDevice.Initialize();

            // The events are created with the default values. The update method will change the value of the 
            // events as required by the input device every frame.

            m_events = new List<InputEvent>();
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_A, new Button(InputControl.eID.BUTTON_A), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_B, new Button(InputControl.eID.BUTTON_B), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_X, new Button(InputControl.eID.BUTTON_X), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_Y, new Button(InputControl.eID.BUTTON_Y), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_1, new Button(InputControl.eID.BUTTON_1), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_2, new Button(InputControl.eID.BUTTON_2), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_START, new Button(InputControl.eID.BUTTON_START), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_LEFT_THUMB, new Button(InputControl.eID.BUTTON_LEFT_THUMB), "InputEvent", PlayerIndex, ControllerIndex));
            // The locate-table button (Golf's control-mode toggle) is the wand's Y button.
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_LOCATE_TABLE, new Button(InputControl.eID.BUTTON_Y), "InputEvent", PlayerIndex, ControllerIndex));
            // The trigger is registered twice: as a TriggerButton built with 0.6f, and below as a
            // Trigger that carries the raw axis.
            m_events.Add(new InputEvent(InputEvent.eID.BUTTON_TRIGGER, new TriggerButton(InputControl.eID.BUTTON_TRIGGER, 0.6f), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.TRIGGER, new Trigger(InputControl.eID.TRIGGER), "InputEvent", PlayerIndex, ControllerIndex));
            m_events.Add(new InputEvent(InputEvent.eID.JOYSTICK, new Joystick(InputControl.eID.JOYSTICK), "InputEvent", PlayerIndex, ControllerIndex));

            // All setup is finished before this yield; it only makes the method fit the coroutine
            // signature.
            yield return null;
        }

        /// <summary>
        /// This is the update method.
        /// </summary>
        void Update()
        {
            if (m_inputDevice != null)
                m_inputDevice.Update();

            // Loop through the events and emit the signalName depending on what type of input it represents

            for (int index = 0; index < m_events.Count; ++index)
            {
                InputEvent inputEvent = m_events[index];

                // Lets retrieve the control which emitted the events

                InputControl.eID controlID = inputEvent.control.id;

                // Only controls that the device reports are copied and emitted. Events whose
                // control is absent keep their default values and never fire.
                if (m_inputDevice.controls.ContainsKey(controlID))
                {
                    switch (inputEvent.control.type)
                    {
                        case InputControl.eType.TRIGGER:
                            {
                                // The axis is copied into the event's own control before the
                                // signal goes out, so listeners read this frame's value.
                                InputControl.cast<Trigger>(inputEvent.control).axis = InputControl.cast<Trigger>(m_inputDevice.controls[controlID]).axis;
                                SignalManager.Instance.EmitSignal<InputEvent>(inputEvent.signalName, inputEvent);
                            }
                            break;

                        case InputControl.eType.JOYSTICK:
                            {
                                // Joysticks, like triggers, emit every frame whatever their
                                // position.
                                InputControl.cast<Joystick>(inputEvent.control).axis = InputControl.cast<Joystick>(m_inputDevice.controls[controlID]).axis;
                                SignalManager.Instance.EmitSignal<InputEvent>(inputEvent.signalName, inputEvent);
                            }
                            break;

                        case InputControl.eType.BUTTON:
                            {
                                InputControl.cast<Button>(inputEvent.control).state = InputControl.cast<Button>(m_inputDevice.controls[controlID]).state;
                                // Buttons emit only while they are not idle (INACTIVE), so listeners see
                                // no signal for an idle button and one for its release.
                                if (InputControl.cast<Button>(inputEvent.control).state != Button.eState.INACTIVE)
                                {
                                    SignalManager.Instance.EmitSignal<InputEvent>(inputEvent.signalName, inputEvent);
                                }
                            }
                            break;
                    }

                    m_events[index] = inputEvent;
                }
            }
        }
    }
}
