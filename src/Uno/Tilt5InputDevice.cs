using System.Collections.Generic;
using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class to adapt to TiltFive style inputs.
    /// </summary>
    public class Tilt5InputDevice : InputDevice {
        /// <summary>
        /// Player identifier.
        /// </summary>
        private PlayerIndex m_playerIndex = PlayerIndex.One;

        /// <summary>
        /// Controller identifier.
        /// </summary>
        private ControllerIndex m_controllerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Tilt5InputDevice(PlayerIndex playerIndex = PlayerIndex.One, ControllerIndex controllerIndex = ControllerIndex.Right) { 
            m_playerIndex = playerIndex;
            m_controllerIndex = controllerIndex;
        }

        /// <summary>
        /// Function to initialize the various controls that this device uses.
        /// </summary>
        public override void Initialize() {
            // A new dictionary on every call, so calling Initialize again discards the old
            // controls along with their button states.
            m_controls = new Dictionary<InputControl.eID, InputControl>();

            m_controls[InputControl.eID.BUTTON_A]           = new Tilt5Button(InputControl.eID.BUTTON_A,           TiltFive.Input.WandButton.A,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_B]           = new Tilt5Button(InputControl.eID.BUTTON_B,           TiltFive.Input.WandButton.B,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_X]           = new Tilt5Button(InputControl.eID.BUTTON_X,           TiltFive.Input.WandButton.X,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_Y]           = new Tilt5Button(InputControl.eID.BUTTON_Y,           TiltFive.Input.WandButton.Y,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_1]           = new Tilt5Button(InputControl.eID.BUTTON_1,           TiltFive.Input.WandButton.One,    m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_2]           = new Tilt5Button(InputControl.eID.BUTTON_2,           TiltFive.Input.WandButton.Two,    m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_START]       = new Tilt5Button(InputControl.eID.BUTTON_START,       TiltFive.Input.WandButton.T5,     m_playerIndex, m_controllerIndex);
            // Stored under BUTTON_LEFT_THUMB and built with the same id, so events that read
            // control.id report it as the thumb button.
            m_controls[InputControl.eID.BUTTON_LEFT_THUMB]  = new Tilt5Button(InputControl.eID.BUTTON_LEFT_THUMB,  TiltFive.Input.WandButton.Stick,  m_playerIndex, m_controllerIndex);
            // Trigger counts as pressed at 20% pull; the "Trigger" string is only stored, since
            // the SDK call needs no name.
            m_controls[InputControl.eID.BUTTON_TRIGGER]     = new Tilt5TriggerButton(InputControl.eID.BUTTON_TRIGGER, "Trigger",      m_playerIndex, m_controllerIndex, 0.2f);

            m_controls[InputControl.eID.TRIGGER]            = new Tilt5Trigger(InputControl.eID.TRIGGER,           "Trigger",   m_playerIndex, m_controllerIndex);
            // Stick tilt comes from the SDK; the axis names are only kept for symmetry with the
            // Unity joystick.
            m_controls[InputControl.eID.JOYSTICK]           = new Tilt5Joystick(InputControl.eID.JOYSTICK,          "Horizontal", "Vertical",   m_playerIndex, m_controllerIndex);
        }

        private void OnDestroy() {
        }

        // Function to update all the controls.
        public override void Update() {
            // Every control updates once per call, so the caller must call this once per frame for
            // button transitions to hold.
            foreach (InputControl.eID id in m_controls.Keys) {
                m_controls[id].Update();
            }
        }

        /// <summary>
        /// Function to call to activate rumbling from a haptic controller. 
        /// </summary>
        /// <param name="intensity"> Intensity of the rumble between 0 and 1 where 1 is the most intense rumble. </param>
        public override void StartRumble(float intensity) {
        }

        /// <summary>
        /// Function to call to turn off rumbling from the haptic controller.
        /// </summary>
        public override void StopRumble() {
        }
    } // End of class: Tilt5InputDevice
} // End of namespace: Uno
