using System;
using TiltFive;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

namespace Uno
{
    /// <summary>
    /// Holds the daily login state read from the player's saved data, with inspector overrides for
    /// testing on top, and keeps each new day's login in that data.
    /// </summary>
    public class UnoEventManager : MonoBehaviour
    {
        /// GameTag for Free Play
        public const string kFreePlayGameName = "FreePlayGameName";
        /// GameTag for the Free Play Game Banner
        public const string kGameBanner = "GameBanner";
        /// GameTag for the Free Play Game Banner Bundle
        public const string kGameBannerBundle = "GameBannerBundle";
        /// GameTag for the EpisodeName
        public const string kEpisiodeName = "EpisodeName";

        public enum eEventCategory
        {
            FreePlay,
            Episode,
        }

        public bool DisplayDailyLogin { get; set; }
        public DateTime LastLoginDateTime { get; set; }
        public int DailyLoginStreak { get; set; }
        public int DailyLoginCount { get; set; }

        [Serializable]
        private class UnoDebugOptions
        {
            public string m_LastLoginDateOverride;
            public int m_ForceDailyLoginStreak = -1;
            public int m_ForceDailyLoginCount = -1;
        }

        [SerializeField] UnoDebugOptions m_UnoDebugOptions;

        /// <summary>
        /// Loads the login date, count and streak from saved player data, then applies any debug
        /// overrides, so a set override always wins over the saved value; then decides whether this
        /// is a new day's login.
        /// </summary>
        public void OnPlayerLogin(GamePlayer i_Player)
        {
            LastLoginDateTime = DateTime.FromBinary(i_Player.data.m_LastLoginDate);
            DailyLoginCount = i_Player.data.m_DailyLoginCount;
            DailyLoginStreak = i_Player.data.m_ConsecutiveLoginDays;

            //set debug options using the inspector
            DateTime debugDate;
            // An empty or unparsable override string fails TryParse and keeps the saved date.
            if (DateTime.TryParse(m_UnoDebugOptions.m_LastLoginDateOverride, out debugDate))
            {
                LastLoginDateTime = debugDate;
            }
            // Count and streak overrides apply only above zero, so the default -1 and also 0 leave
            // the saved values.
            if (m_UnoDebugOptions.m_ForceDailyLoginCount > 0)
            {
                DailyLoginCount = m_UnoDebugOptions.m_ForceDailyLoginCount;
            }
            if (m_UnoDebugOptions.m_ForceDailyLoginStreak > 0)
            {
                DailyLoginStreak = m_UnoDebugOptions.m_ForceDailyLoginStreak;
            }

            // A login on a later day than the last one is a new daily login: the streak goes on
            // from yesterday, else starts again, and the player's data keeps the new login.
            DateTime now = DateTime.UtcNow;
            DisplayDailyLogin = now.Date > LastLoginDateTime.Date;
            if (DisplayDailyLogin)
            {
                DailyLoginStreak = LastLoginDateTime.Date == now.Date.AddDays(-1) ? DailyLoginStreak + 1 : 1;
                DailyLoginCount++;
                LastLoginDateTime = now;
                i_Player.data.m_LastLoginDate = now.ToBinary();
                i_Player.data.m_DailyLoginCount = DailyLoginCount;
                i_Player.data.m_ConsecutiveLoginDays = DailyLoginStreak;
                PlayerManager.Instance.Save();
            }

            // Tells the main menu this is a fresh login, and the daily reward which day of the
            // streak it is (day one at index 0).
            MainMenuUI.IsNewLogin = true;
            MainMenuUI.IsNewDailyLogin = DisplayDailyLogin;
            DailyRewardUI.StreakCount = DailyLoginStreak - 1;
            DailyRewardUI.TimeSinceCreation = now - DateTime.FromBinary(i_Player.data.m_CreationDate);
        }
    }
}
