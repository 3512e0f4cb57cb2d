/*
 * Defines the mode that holds a game-results screen's data: the game's ID and data path, plus
 * score-meter and goal data, all set from outside. Activation and deactivation do nothing, and
 * Initialize only keeps the step data.
 */
using UnityEngine;
using TiltFive;
using DG.Tweening;

namespace Uno {
    /// <summary>
    /// A mode element for showing game results.
    /// </summary>
    public class GameResultsMode : ModeBase {

        public static readonly string kID = "GameResults";

        public string gameID {get; set;}

        public string gameDataPath {get; set;}

        public ScoreMeter.Data scoreMeterData;

        public ScoreMeterGoal.Data[] scoreMeterGoalData;

        public GameResultsMode() : base(eType.GAMERESULTS) {

        }

        public override void Initialize(ISequenceStep sequenceStepData) {
            this.sequenceStepData = sequenceStepData;
        }

        public override void Activate() {
        }

        public override void Deactivate() {
        }

        public static GameResultsMode Creator() {
            GameResultsMode mode = new GameResultsMode();
            return mode;
        }


    }
}
