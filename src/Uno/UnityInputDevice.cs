/*
 * Builds and polls one player's set of controls, keyed by control id, with each control reading
 * the TiltFive wand for the given player and controller. Initialize must run before Update,
 * because m_controls is created there. Update then refreshes every control's state or axis, and
 * the rumble calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class to adapt to a basic interface for gamepads.
    /// </summary>
    public class UnityInputDevice : InputDevice {
        /// <summary>
        /// The initializer is overwritten by the constructor, which takes both values without
        /// defaults.
        /// </summary>
        private PlayerIndex m_playerIndex = PlayerIndex.One;
        private ControllerIndex m_controllerIndex;

        public UnityInputDevice(PlayerIndex playerIndex, ControllerIndex controllerIndex) {
            m_playerIndex = playerIndex;
            m_controllerIndex = controllerIndex;
        }

        /// <summary>
        /// Calling this again replaces the dictionary, so controls handed out earlier keep their
        /// old instances and stop being updated.
        /// </summary>
        public override void Initialize() {
            m_controls = new Dictionary<InputControl.eID, InputControl>();

            m_controls[InputControl.eID.BUTTON_A]           = new Tilt5Button(InputControl.eID.BUTTON_A,           TiltFive.Input.WandButton.A,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_B]           = new Tilt5Button(InputControl.eID.BUTTON_B,           TiltFive.Input.WandButton.B,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_X]           = new Tilt5Button(InputControl.eID.BUTTON_X,           TiltFive.Input.WandButton.X,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_Y]           = new Tilt5Button(InputControl.eID.BUTTON_Y,           TiltFive.Input.WandButton.Y,      m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_1]           = new Tilt5Button(InputControl.eID.BUTTON_1,           TiltFive.Input.WandButton.One,    m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_2]           = new Tilt5Button(InputControl.eID.BUTTON_2,           TiltFive.Input.WandButton.Two,    m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.BUTTON_START]       = new Tilt5Button(InputControl.eID.BUTTON_START,       TiltFive.Input.WandButton.T5,     m_playerIndex, m_controllerIndex);
            // Stored under BUTTON_LEFT_THUMB and built with the same id, as in Tilt5InputDevice.
            m_controls[InputControl.eID.BUTTON_LEFT_THUMB]  = new Tilt5Button(InputControl.eID.BUTTON_LEFT_THUMB,  TiltFive.Input.WandButton.Stick,  m_playerIndex, m_controllerIndex);
            // The trigger counts as pressed at an absolute reading of 0.6 or more, above the 0.2
            // in Tilt5InputDevice; a reading of 0.4 here leaves the button INACTIVE.
            m_controls[InputControl.eID.BUTTON_TRIGGER]     = new Tilt5TriggerButton(InputControl.eID.BUTTON_TRIGGER, "Trigger",      m_playerIndex, m_controllerIndex, 0.6f);

            // Reads the same trigger as BUTTON_TRIGGER but exposes the absolute analog value
            // instead of a button state.
            m_controls[InputControl.eID.TRIGGER]            = new Tilt5Trigger(InputControl.eID.TRIGGER,           "Trigger",   m_playerIndex, m_controllerIndex);
            m_controls[InputControl.eID.JOYSTICK]           = new Tilt5Joystick(InputControl.eID.JOYSTICK,          "Horizontal", "Vertical",   m_playerIndex, m_controllerIndex);
        }

        private void OnDestroy() {
        }

        // Function to update all the controls.
        public override void Update() {
            // TriggerButton state advances one step per poll, so calling Update twice in one frame
            // turns PRESSED into HELD early.
            foreach (InputControl.eID id in m_controls.Keys) {
                m_controls[id].Update();
            }
        }

        public override void StartRumble(float intensity) {
        }

        public override void StopRumble() {
        }

        
    } // End of class: UnityInputDevice
} // End of namespace: Uno
