/*
 * Singleton factory that maps each mode's kID string to its Creator. The registry is filled once,
 * when the static instance is constructed.
 */
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Mode factory.
    /// </summary>
    public class ModeFactory : Framework.Factory<ModeBase> {

        private static readonly ModeFactory instance = new ModeFactory();

        private ModeFactory() {
            Initialize();
        }

        public static ModeFactory Instance {
            get {
                return instance;
            }
        }

        /// <summary>
        /// Calling this again reassigns the same five keys to the same creators rather than adding
        /// duplicates.
        /// </summary>
        public void Initialize() {
            m_registry[BasicMode.kID] = BasicMode.Creator;
            m_registry[MiniGameMode.kID] = MiniGameMode.Creator;
            m_registry[GameResultsMode.kID] = GameResultsMode.Creator;
            m_registry[EpisodeMode.kID] = EpisodeMode.Creator;
            m_registry[FreePlayResultsMode.kID] = FreePlayResultsMode.Creator;
        }
    }
}
