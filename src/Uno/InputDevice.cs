using System.Collections.Generic;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to network different input systems in a common interface.
    /// </summary>
    public abstract class InputDevice {
        /// <summary>
        /// Types of input controllers.
        /// </summary>
        public enum eDeviceID { DEVICE_UNITY }

        /// <summary>
        /// Stays null until Initialize runs, so Initialize must be called before Update or controls
        /// is read.
        /// </summary>
        protected Dictionary<InputControl.eID, InputControl> m_controls;
        public Dictionary<InputControl.eID, InputControl> controls {
            get { return m_controls; }
        }

        

        public abstract void Initialize();
        public abstract void Update();

        public abstract void StartRumble(float intensity);
        public abstract void StopRumble();

        /// <summary>
        /// Static and fixed, so every device reports the same id whatever its subclass.
        /// </summary>
        public static eDeviceID id {
            get { return eDeviceID.DEVICE_UNITY; }
        }
    } // End of class: InputDevice
} // End of namespace: Uno
