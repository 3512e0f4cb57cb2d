/*
 * Forwards game start and end signals to a GameAnalytics component on the same object, passing the
 * start time as Unix seconds. The single instance comes from ServiceLocator. Initialize must run
 * before any StartGame signal, since the handlers use the analytics it fetches.
 */
using System;
using TiltFive;
using UnityEngine;

namespace Uno
{
    public class UnoPlayFabManager : ManagerBase
    {
        public const string kUnoTitleId = "<PLAYFAB_TITLE_ID>";   // Uno game title ID.
        public const string kMinigameScore = "minigame_{0}_score";
        public const int kLeaderboardCount = 10;

        #region publics

        static public UnoPlayFabManager Instance
        {
            get
            {
                // Null when no ServiceLocator exists.
                return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<UnoPlayFabManager>() : null;
            }
        }
        
        public GameAnalytics gameAnalytics { get { return m_analytics; } }

        #endregion

        #region protected
        
        protected GameAnalytics m_analytics;
        #endregion

        #region private
        private double m_StartDateTime;
        #endregion

        #region functions

        /// <summary>
        /// Forwards each game's start and end to the analytics on this object.
        /// </summary>
        public override System.Collections.IEnumerator Initialize()
        {
            m_analytics = GetComponent<GameAnalytics>();
            SignalManager.Instance.SubscribeToSignal("StartGame", OnGameStart);
            // The end of a game is taken from the GameOver signal, which Counter emits when it
            // completes.
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameStop);
            yield break;
        }

        void OnGameStart()
        {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // Unix time in seconds, fraction included, stored so the start time stays available
            // after the call.
            m_StartDateTime = (System.DateTime.UtcNow - epochStart).TotalSeconds;

            m_analytics.OnGameStart(m_StartDateTime);
        }

        void OnGameStop()
        {
            m_analytics.OnGameStop();
        }

        #endregion
    }
}
