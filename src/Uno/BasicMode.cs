using UnityEngine;
using DG.Tweening;

namespace Uno {
    /// <summary>
    /// The most basic mode. A mode is just a tiny state machine unit within a session.
    /// </summary>
    public class BasicMode : ModeBase {

        /// <summary>
        /// Registry key used by ModeFactory.
        /// </summary>
        public static readonly string kID = "Basic";

        public BasicMode() : base(eType.BASIC) {

        }

        /// <summary>
        /// Matches the factory's creator delegate shape.
        /// </summary>
        public static BasicMode Creator() {
            BasicMode mode = new BasicMode();
            return mode;
        }
    }
}
