using UnityEngine;

using TiltFive;

namespace Uno {
    /// <summary>
    /// Class to adapt to TiltFive style inputs.
    /// </summary>
    public class CastARInputDevice : InputDevice {
        /// <summary>
        /// m_controls is never filled here, so Update would fail on a null dictionary.
        /// </summary>
        public override void Initialize() {
        }

        private void OnDestroy() {
        }

        // Function to update all the controls.
        public override void Update() {
            // Modifying m_controls during this loop would throw, since the key collection is being
            // enumerated.
            foreach (InputControl.eID id in m_controls.Keys) {
                m_controls[id].Update();
            }
        }

        public override void StartRumble(float intensity) {
        }

        public override void StopRumble() {
        }
    } // End of class: CastARInputDevice
} // End of namespace: Uno
