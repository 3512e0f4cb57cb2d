using UnityEngine;

namespace CustomLorvavioScript {
    /// <summary>
    /// A simple script that keeps a static reference to the most recently awakened instance.
    /// </summary>
    public class FindCamera : MonoBehaviour {
        /// <summary>
        /// Holds whichever instance awoke last; the getter returns null before any Awake.
        /// </summary>
        private static FindCamera instance;
        public static FindCamera Instance {
            get {
                return instance;
            }
        }

        private void Awake() {
            instance = this;
        }
    }
}
