using UnityEngine;
using System;
using System.Collections.Generic;

namespace Uno
{
    public class GameAnalytics : MonoBehaviour
    {
        bool m_useUnityAnalytics = true;
        double m_sessionStartTime;
        double m_startGameTime;
        double m_uiStartTime;
        double m_totalTimeInGame;
        double m_totalTimeInUI;        
        bool m_inUI;

        /// <summary>
        /// Times are seconds since the Unix epoch in UTC, so differences are plain durations in
        /// seconds.
        /// </summary>
        void Awake()
        {
            ClearSessionCounts();
        }

        void ClearSessionCounts()
        {
            // A session begins in the UI, so UI time counts from the same moment as the session.
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            m_sessionStartTime = (DateTime.UtcNow - epochStart).TotalSeconds;
            m_uiStartTime = m_sessionStartTime;
            m_totalTimeInGame = 0;
            m_totalTimeInUI = 0;
            m_inUI = true;
        }

        /// <summary>
        /// startTime has to be on the same epoch-seconds scale as the UI start time, or the UI
        /// total will be wrong.
        /// </summary>
        public void OnGameStart(double startTime)
        {
            m_startGameTime = startTime;
            var epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

            // we stop tracking time in UI and start tracking time in game
            if (m_uiStartTime > 0 && m_inUI)
            {
                // For example, UI from 1000 to 1090 adds 90 seconds of UI time.
                m_totalTimeInUI += m_startGameTime - m_uiStartTime;
            }
            m_inUI = false;
        }

        public void OnGameStop()
        {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            m_uiStartTime = (DateTime.UtcNow - epochStart).TotalSeconds;

            // we stop tracking time in the game and start tracking time in the UI
            if (m_startGameTime > 0 && !m_inUI)
            {
                m_totalTimeInGame += m_uiStartTime - m_startGameTime;
            }
            m_inUI = true;
            
            MiniGameAnalytics();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // True on going to the background: the session is written out; on resume, all counts
            // start afresh.
            if (pauseStatus)
            {
                // if we're trying to quit after the app is already in a paused state
                // then we can record end of session data
                EndOfAppAnalytics();
            }
            else
            {
                // reset the count the number of events when the app is initially starting up
                // or resuming from a paused state
                ClearSessionCounts();
            }
        }

        private void EndOfAppAnalytics()
        {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            double sessionTime = (DateTime.UtcNow - epochStart).TotalSeconds - m_sessionStartTime;

            // if the session length is really short, then we assume that it was 
            // just an accidental open and close - so do not record it
            if (sessionTime > 15)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                double currentTime = (DateTime.UtcNow - epochStart).TotalSeconds;
                // Closes whichever span is still open, so the totals add up to the time spent
                // since the last reset.
                if (m_inUI)
                {
                    m_totalTimeInUI += currentTime - m_uiStartTime;
                }
                else
                {
                    m_totalTimeInGame += currentTime - m_startGameTime;
                }

                data.Add("time", sessionTime);
                data.Add("total_time_in_ui", m_totalTimeInUI);
                data.Add("total_time_in_game", m_totalTimeInGame);
                SetPlayerAnalytics("session_time", data);
            }
        }

        private void MiniGameAnalytics()
        {
        }

        public void PauseRestartAnalytic()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            GameDirector gameDir = GameDirector.Instance;

            if (gameDir != null)
            {
                data.Add("game", gameDir.session.mode.id);
                SetPlayerAnalytics("pause_restart", data);
            }
        }

        public void AvatarCustomizedIntiated(bool newAvatarCreated)
        {
            string evt = "avatar_customize";

            SetPlayerAnalytics(evt, null);
        }

        public void NewAvatarCustomizationTime( double totalSeconds )
        {
            string evt = "new_avatar_customize";
            var data = new Dictionary<string, object>();
            data.Add("customize_time", totalSeconds);
            SetPlayerAnalytics(evt, data);
        }

        public void EquipAvatarItem(string itemCode)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("equip_item", itemCode);
            SetPlayerAnalytics("avatar_items", data);
        }

        void SetPlayerAnalytics(string eventName, Dictionary<string, object> eventData)
        {
        }
    }
}
