/*
 * Base for the session's mode state machine. Each mode has a fixed type and receives its step data
 * through Initialize. Its Activate, Deactivate, Restart and Next hooks do nothing or return false
 * by default.
 */
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Base class that gets extended by each mode.
    /// </summary>
    public abstract class ModeBase {

        public enum eType {
            BASIC = 0,
            GAME = 1,
            EPISODE = 2,
            GAMERESULTS = 3,
            FREEPLAYRESULTS = 4,
            NUM_MODES
        }

        public eType type { get; set; }

        /// <summary>
        /// Throws if read before Initialize sets the step data, because it dereferences
        /// sequenceStepData.
        /// </summary>
        public string id {
            get {
                return sequenceStepData.CodeName;
            }
        }

        public ISequenceStep sequenceStepData { get; set; }

        public SessionBase session { get; set; }

        /// <summary>
        /// Forwards to the session's player, so session must be assigned first.
        /// </summary>
        public GamePlayer player {
            get {
                return session.player;
            }
        }

        public ModeBase(eType type) {
            this.type = type;
        }

        public virtual void Initialize(ISequenceStep sequenceStepData) {
            this.sequenceStepData = sequenceStepData;
        }

        public virtual void Activate() {
        }

        public virtual void Deactivate() {
        }

        public virtual bool Next() {
            return false;
        }

        public virtual void Restart() {
        }
    }
}
