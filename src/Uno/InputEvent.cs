/*
 * Carries one input reading through the signal system: an id naming the control, the control
 * object whose state or axis receivers read, a signal name, and the player and controller it came
 * from.
 */
using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class to deal with inputs.
    /// </summary>
    public struct InputEvent {
        /// <summary>
        /// Types of input controls.
        /// </summary>
        public enum eID {
            BUTTON_A,
            BUTTON_B,
            BUTTON_X,
            BUTTON_Y,
            BUTTON_1,
            BUTTON_2,
            BUTTON_START,
            BUTTON_LEFT_THUMB,
            BUTTON_TRIGGER,
            TRIGGER,
            JOYSTICK,
            /// <summary>
            /// These last two values have no counterpart in InputControl.eID; the earlier ones
            /// share its names and order.
            /// </summary>
            BUTTON_LOCATE_TABLE,
            BUTTON_PRIMARY
        }

        public eID id;

        /// <summary>
        /// Receivers cast this to the type they expect, and InputControl.cast throws
        /// NotImplementedException when it is not that type.
        /// </summary>
        public InputControl control;
        public string signalName;

        public PlayerIndex playerIndex;
        public ControllerIndex controllerIndex;

        public InputEvent(eID inID, InputControl inControl, string inSignalName, PlayerIndex inPlayerIndex, ControllerIndex inControllerIndex) {
            id                  = inID;
            control             = inControl;

            signalName          = inSignalName;

            playerIndex         = inPlayerIndex;
            controllerIndex     = inControllerIndex;
        }
    } // End of class: InputEvent
} // End of namespace: Uno
