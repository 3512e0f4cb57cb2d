using System.Collections;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// ManagerBase Class 
    /// A base class for all game managers. Derive from this class to create a new manager for your game.
    /// At the start of your game the Initialize method will be called, you should do any setup that you require here.
    /// </summary>
    public class ManagerBase : MonoBehaviour {
        /// <summary>
        /// Subclasses must override this coroutine; the base version only logs an error and ends at
        /// once.
        /// </summary>
        public virtual IEnumerator Initialize() {
            Debug.LogError("Calling Initialize on ManagerBase, should override this.");

            yield break; 
        }
    } // End of class: ManagerBase
} // End of namespace: Uno
