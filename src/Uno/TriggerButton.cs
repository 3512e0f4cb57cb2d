using System;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class that represents the trigger button of a controller wand.
    /// </summary>
    public class TriggerButton : Button {
        /// <summary>
        /// Threshold for registering the trigger as activated based on analog value.
        /// </summary>
        public float threshold { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TriggerButton(eID id, float threshold) : base(id) {
            // Reported as a button, not a trigger, so code sorting by type treats it like the wand
            // buttons.
            type = eType.BUTTON;
            this.threshold = threshold;
        }

        public override void Update() {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Utility to evaluate the button state based on analog input.
        /// </summary>
        /// <param name="axis"> Analog value. </param>
        protected void EvaluateState(float axis) {
            if (axis >= threshold) {
                switch (state) {
                    case eState.INACTIVE:
                        state = eState.PRESSED;
                        break;

                    case eState.PRESSED:
                        state = eState.HELD;
                        break;

                    case eState.HELD:
                        state = eState.HELD;
                        break;

                    // A new pull right after release starts again at PRESSED, so a quick re-press
                    // is never missed.
                    case eState.RELEASED:
                        state = eState.PRESSED;
                        break;
                }
            }
            else {
                switch (state) {
                    case eState.INACTIVE:
                        state = eState.INACTIVE;
                        break;

                    case eState.PRESSED:
                        state = eState.RELEASED;
                        break;

                    case eState.HELD:
                        state = eState.RELEASED;
                        break;

                    // RELEASED always lasts a single call before becoming INACTIVE.
                    case eState.RELEASED:
                        state = eState.INACTIVE;
                        break;
                }
            }
        }
    } // End of class: TriggerButton

    /// <summary>
    /// Class that represents the trigger button of a controller wand.
    /// </summary>
    public class UnityTriggerButton : TriggerButton {
        private string m_analogID;

        /// <summary>
        /// A default threshold of 0 means the button is always down; pass a real threshold.
        /// </summary>
        public UnityTriggerButton(eID id, string analogID, float threshold = 0.0f) : base(id, threshold) {
            m_analogID = analogID;
        }

        public override void Update() {
            float axis = Mathf.Abs(UnityEngine.Input.GetAxis(m_analogID));

            EvaluateState(axis);
        }
    } // End of class: UnityTriggerButton
} // End of namespace: Uno
