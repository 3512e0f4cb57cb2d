using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Uno {

    /// <summary>
    /// Runtime player: persistent Data plus per-game and per-session score and economy.
    /// </summary>
    public class GamePlayer {

        public enum eType {
            /// <summary>
            /// MASTER is 1 and the rest count upward; INVALID is 0, the default before a type is
            /// assigned.
            /// </summary>
            INVALID = 0x0,
            MASTER = 0x1,
            USER,
            USER_UNDEFINED,
            NPC,
            NPC_UNDEFINED
        }

        [System.Serializable]
        public class Data {
            /// <summary>
            /// Data is serializable and persists; the lists start empty rather than null.
            /// </summary>
            public List<string> m_NewItemNames = new List<string>();
            public List<string> pendingNotifications = new List<string>();
            public List<string> m_PendingRewardPopUps = new List<string>();
            public string name;
            /// <summary>
            /// Backing value for totalEconomy; writing it directly skips the change signal.
            /// </summary>
            public int economy = 0;
            public string castarID;
            public bool hasCompletedOnboardingAvatarCreation = false;
            public long m_CreationDate;
            public bool m_BirthdayRewardGiven = false;
            public long m_LastLoginDate;
            public int m_DailyLoginCount;
            public int m_ConsecutiveLoginDays;
            public int m_SpinIndex;
            public int m_PurchaseCount;

            /// <summary>
            /// A saved value under a key: an item's state (key: the item's code name, value: the
            /// state), the item equipped in a category (key: the category) and its colour, or the
            /// stars earned in a game (key: the game's code name).
            /// </summary>
            [System.Serializable]
            public class Entry {
                public string key;
                public string item;
                public int value;
            }
            public List<Entry> m_ItemStates = new List<Entry>();
            public List<Entry> m_EquippedItems = new List<Entry>();
            public List<Entry> m_GameStars = new List<Entry>();

            public Entry FindEntry(List<Entry> entries, string key, bool create) {
                Entry entry = entries.Find(e => e.key == key);
                if (entry == null && create) {
                    entry = new Entry { key = key };
                    entries.Add(entry);
                }
                return entry;
            }

            public void SetInitialCustomization(CustomizeCategories categories) {
                for (int index = 0; index < categories.m_Categories.Length; ++index) {
                    CustomizeCategories.Category category = categories.m_Categories[index];
                    // Empty categories are skipped, since Random.Range(0, 0) has no valid index.
                    if (category.m_Items.Length == 0) continue;
                    // The int overload of Random.Range excludes the upper bound, so the index
                    // stays in range.
                    CustomizeItemEntry item = category.m_Items[Random.Range(0, category.m_Items.Length)];
                    SetEquippedItem(category.m_Id, item.CodeName);
                    // Color is randomized only when there is a choice; otherwise it is left as is.
                    if (item.NumColorsAvailable() > 1) {
                        SetEquippedItemColor(category.m_Id, Random.Range(0, item.NumColorsAvailable()));
                    }
                }
            }

            /// <summary>
            /// Gets whether a customization item is the equipped one for the player. 
            /// </summary>
            /// <param name="category">Category to check the item in.</param>
            /// <param name="item">Item to check.</param>
            /// <returns>True if that item is equipped, false if it is just owned or not at all.</returns>
            public bool IsItemEquipped(string category, string item) {
                string equippedItem = GetEquippedItem(category);
                return equippedItem == item;
            }

            /// <summary>
            /// An empty string when nothing is equipped in the category.
            /// </summary>
            public string GetEquippedItem(string category) {
                Entry entry = FindEntry(m_EquippedItems, category, false);
                return entry != null ? entry.item : "";
            }

            public void SetEquippedItem(string category, string item) {
                FindEntry(m_EquippedItems, category, true).item = item;
                SignalManager.Instance.EmitSignal("ItemEquipped");
            }

            public int GetEquippedItemColor(string category) {
                Entry entry = FindEntry(m_EquippedItems, category, false);
                return entry != null ? entry.value : 0;
            }

            public void SetEquippedItemColor(string category, int colorIndex) {
                FindEntry(m_EquippedItems, category, true).value = colorIndex;
            }
        }

        /// <summary>
        /// totalEconomy reads and writes data, so data must be set first or access throws.
        /// </summary>
        public Data data { get; set; }
        public eType type { get; set; }
        public int gameScore { get; set; }
        public int gameEconomy { get; set; }
        public int sessionScore { get; set; }
        public int sessionEconomy { get; set; }

        public int totalEconomy {
            get {
                return data.economy;
            }
            set {
                data.economy = value;
                // Listeners get the player and the new total after the write.
                SignalManager.Instance.EmitSignal<GamePlayer, int>("kPlayerEconomyChange", this, data.economy);
            }
        }

        /// <summary>
        /// New players start INVALID with all counters zero; data stays null until assigned.
        /// </summary>
        public GamePlayer() {
            type = eType.INVALID;
            gameScore = 0;
            gameEconomy = 0;
            sessionScore = 0;
            sessionEconomy = 0;
        }
    }
}
