/*
 * A prize spinner. Spin costs come from a table indexed by spin number, and each spin draws three
 * distinct item rewards from the pool items the player can still receive. The eligible list is
 * cached for the last player queried. It is rebuilt when the player changes or when it falls to
 * three or fewer items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Class to contain spinner economy and item rewards.
    /// Functions: query for available items and spin costs
    /// </summary>
    public class PrizeZoneSpinner : GlobalRewardObject {

        private List<ItemReward> m_AvailableItems = new List<ItemReward>();

        [SerializeField]
        int[] m_SpinCosts;

        [SerializeField]
        ItemReward[] m_RewardPool;

        GamePlayer m_Player;


        /// <summary>
        /// Negative indices cost 0, and indices past the end reuse the last cost, so with costs
        /// {10, 20, 50} spin 7 costs 50. An empty cost array throws.
        /// </summary>
        public int GetSpinCost(int i_Index) {
            if (i_Index < 0) {
                return 0;
            }
            if (i_Index < m_SpinCosts.Length) {
                return m_SpinCosts[i_Index];
            }
            return m_SpinCosts[m_SpinCosts.Length - 1];
        }

        public List<ItemReward> GetSpinItemsForPlayer(GamePlayer i_Player) {
            if (i_Player == null) {
                return null;
            }
            // Drawn items are removed from the cache below, so this refresh keeps later spins from
            // running dry. Items the player has received since the last refresh drop out through
            // CanGiveToPlayer.
            if (m_Player != i_Player || m_AvailableItems.Count <= kNumberOfItemsPerSpin) {
                m_Player = i_Player;
                FindAvailableItems();
            }

            List<ItemReward> spinItems = new List<ItemReward>(kNumberOfItemsPerSpin);
            for (int i = 0; i < kNumberOfItemsPerSpin; ++i) {
                int count = m_AvailableItems.Count;
                if (count <= 0) {
                    // should never really happen
                    return spinItems;
                }
                int index = Random.Range(0, count);
                spinItems.Add(m_AvailableItems[index]);
                // Removing each pick keeps the three results distinct within one spin.
                m_AvailableItems.RemoveAt(index);
            }
            return spinItems;
        }

        public bool IsSpinAvailable(GamePlayer i_Player) {
            if (i_Player == null) {
                return false;
            }
            if (m_Player != i_Player || m_AvailableItems.Count <= kNumberOfItemsPerSpin) {
                m_Player = i_Player;
                FindAvailableItems();
            }

            return m_AvailableItems.Count > 0;
        }

        void FindAvailableItems() {
            m_AvailableItems = new List<ItemReward>(m_RewardPool.Length);
            for (int i = 0; i < m_RewardPool.Length; ++i) {
                ItemReward reward = m_RewardPool[i];
                if (reward.CanGiveToPlayer(m_Player)) {
                    m_AvailableItems.Add(reward);
                }
            }
        }

        public const int kNumberOfItemsPerSpin = 3;
    }
}
