using System;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to deal with inputs.
    /// </summary>
    public abstract class InputControl {
        /// <summary>
        /// Enum of identifiers for different controls.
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
            JOYSTICK
        }

        /// <summary>
        /// Types of input controls.
        /// </summary>
        public enum eType { BUTTON, TRIGGER, JOYSTICK }

        /// <summary>
        /// Identifier of the input.
        /// </summary>
        public eID id { get; set; }

        /// <summary>
        /// Type of input.
        /// </summary>
        public eType type { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public InputControl(eID inID) {
            // Subclasses set type in their own constructors; id is the only field fixed here.
            id = inID;
        }

        /// <summary>
        /// Updates input state.
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Function to cast input to particular form.
        /// </summary>
        public T cast<T>() where T : InputControl {
            return cast<T>(this);
        }

        public static T cast<T>(InputControl inputControl) where T : InputControl {
            // Returns the control as T; any other type throws instead of returning null.
            if (inputControl is T) {
                return (T)inputControl;
            }
            else {
                throw new System.NotImplementedException();
            }
        }
    } // End of class: InputControl
} // End of namespace: Uno
