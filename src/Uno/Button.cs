using System;
using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class to deal with input from a button.
    /// </summary>
    public class Button : InputControl {
        /// <summary>
        /// State of the button based on controller input.
        /// </summary>
        public enum eState { INACTIVE, PRESSED, HELD, RELEASED }

        /// <summary>
        /// Current state of the button based on controller input.
        /// </summary>
        public eState state { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Button(eID id) : base(id) {
            // Every button starts INACTIVE until its first Update.
            type = eType.BUTTON;
            state = eState.INACTIVE;
        }

        /// <summary>
        /// The base class has no input source; only subclasses can be updated.
        /// </summary>
        public override void Update() {
            throw new System.NotImplementedException();
        }
    } // End of class: Button

    /// <summary>
    /// Class to deal with input from a button on the Tilt5 controller.
    /// </summary>
    public class Tilt5Button : Button {
        /// <summary>
        /// Identifier of the button on the wand
        /// </summary>
        private TiltFive.Input.WandButton m_buttonID;

        /// <summary>
        /// Identifier of the player using this controller.
        /// </summary>
        private TiltFive.PlayerIndex m_playerIndex;

        /// <summary>
        /// Identifier of the controller (should always be zero).
        /// </summary>
        private TiltFive.ControllerIndex m_controllerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Tilt5Button(eID inID, TiltFive.Input.WandButton buttonID, PlayerIndex playerIndex, ControllerIndex controllerIndex) : base(inID) {
            m_buttonID          = buttonID;
            m_playerIndex       = playerIndex;
            m_controllerIndex   = controllerIndex;
        }

        /// <summary>
        /// Order matters: the down frame also reports the button as held, so PRESSED must be
        /// checked first to be seen at all.
        /// </summary>
        public override void Update() {
            if (TiltFive.Input.GetButtonDown(m_buttonID, m_controllerIndex, m_playerIndex)) {
                state = eState.PRESSED;
            }
            else if (TiltFive.Input.GetButton(m_buttonID, m_controllerIndex, m_playerIndex)) {
                state = eState.HELD;
            }
            else if (TiltFive.Input.GetButtonUp(m_buttonID, m_controllerIndex, m_playerIndex)) {
                state = eState.RELEASED;
            }
            else {
                state = eState.INACTIVE;
            }
        }
    } // End of class: Tilt5Button

    /// <summary>
    /// Class to deal with input from a Unity gamepad button.
    /// </summary>
    public class UnityButton : Button {
        /// <summary>
        /// Identifier of the button on the controller.
        /// </summary>
        private string m_buttonID;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnityButton(eID inID, string buttonID) : base(inID) {
            m_buttonID = buttonID;
        }

        public override void Update() {
            // Same order as the wand button: PRESSED, then HELD, then RELEASED, else INACTIVE.
            if (UnityEngine.Input.GetButtonDown(m_buttonID)) {
                state = eState.PRESSED;
            }
            else if (UnityEngine.Input.GetButton(m_buttonID)) {
                state = eState.HELD;
            }
            else if (UnityEngine.Input.GetButtonUp(m_buttonID)) {
                state = eState.RELEASED;
            }
            else {
                state = eState.INACTIVE;
            }
        }
    } // End of class: UnityButton

    /// <summary>
    /// Class to deal with input from a button on the CastAR controller.
    /// </summary>
    public class CastARButton : Button {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CastARButton(eID inID) : base(inID) {
        }

        /// <summary>
        /// No input source here, so the state stays INACTIVE.
        /// </summary>
        public override void Update() {
            
        }
    } // End of class: CastARButton
} // End of namespace: Uno
