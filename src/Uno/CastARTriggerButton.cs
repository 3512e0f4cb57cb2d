using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class that represents the trigger button of a controller wand.
    /// </summary>
    public class CastARTriggerButton : TriggerButton {
        public CastARTriggerButton(eID id, float threshold) : base(id, threshold) {
        }

        public override void Update() {
            // No input source, so the button moves toward INACTIVE, passing through RELEASED if it
            // was down.
            float axis = 0.0f;

            // Assumes axis >= threshold counts as down, so a threshold of 0 would read as pressed
            // even at rest.
            EvaluateState(axis);
        }
    } // End of class: CastARTriggerButton
} // End of namespace: Uno
