using System;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to handle an analog trigger input on a controller wand.
    /// </summary>
    public class Trigger : InputControl {
        // Relative position of the axis controller based on physical movement.
        public float axis { get; set; }

        public Trigger(eID id) : base(id) {
            type = eType.TRIGGER;
            // Resting value 0, with 1 at full pull.
            axis = 0.0f;
        }

        public override void Update() {
            throw new System.NotImplementedException();
        }
    } // End of class: Trigger

    /// <summary>
    /// Class to handle an analog trigger input on a controller wand.
    /// </summary>
    public class UnityTrigger : Trigger {
        private string m_analogID;

        public UnityTrigger(eID id, string analogID) : base(id) {
            m_analogID = analogID;
        }

        public override void Update() {
            // Abs folds both sides of an axis into a single 0..1 pull.
            axis = Mathf.Abs(UnityEngine.Input.GetAxis(m_analogID));
        }
    } // End of class: UnityTrigger
} // End of namespace: Uno
