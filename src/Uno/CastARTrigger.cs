using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to handle an analog trigger input on a controller wand.
    /// </summary>
    public class CastARTrigger : Trigger {
        /// <summary>
        /// No input source; axis stays 0.
        /// </summary>
        public CastARTrigger(eID id) : base(id) {
        }

        public override void Update() {
        }
    } // End of class: CastARTrigger
} // End of namespace: Uno
