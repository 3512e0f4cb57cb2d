using UnityEngine;
using DG.Tweening;

namespace Uno {
    /// <summary>
    /// A mode element for being in an episode. 
    /// </summary>
    public class EpisodeMode : ModeBase {

        /// <summary>
        /// Registry key used by ModeFactory.
        /// </summary>
        public static readonly string kID = "Episode";

        public EpisodeMode() : base(eType.EPISODE) {

        }

        /// <summary>
        /// Matches the factory's creator delegate shape.
        /// </summary>
        public static EpisodeMode Creator() {
            EpisodeMode mode = new EpisodeMode();
            return mode;
        }
    }
}
