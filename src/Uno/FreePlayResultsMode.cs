using UnityEngine;
using TiltFive;
using DG.Tweening;

namespace Uno {
    /// <summary>
    /// A mode element for showing game results. This was used to show just the
    /// scores that you got in a miniGame by itself.
    /// </summary>
    public class FreePlayResultsMode : ModeBase {

        /// <summary>
        /// Registry key used by ModeFactory.
        /// </summary>
        public static readonly string kID = "FreePlayResults";

        /// <summary>
        /// Id and data path of the finished game, filled in by the caller before the results are
        /// shown.
        /// </summary>
        public string gameID {get; set;}

        public string gameDataPath {get; set;}

        /// <summary>
        /// Score meter settings for the results display; null until assigned.
        /// </summary>
        public ScoreMeter.Data scoreMeterData;

        public FreePlayResultsMode() : base(eType.FREEPLAYRESULTS) {

        }

        public static FreePlayResultsMode Creator() {
            FreePlayResultsMode mode = new FreePlayResultsMode();
            return mode;
        }
    }
}
