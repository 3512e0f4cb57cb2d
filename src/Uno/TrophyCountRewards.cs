/*
 * Grants item rewards as a player's trophy collection grows. When a trophy definition newly
 * becomes owned, it counts the player's owned trophies and pays every tier whose requirement that
 * count meets. It listens to the state-change signal between Awake and OnDestroy.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Uno {
    public class TrophyCountRewards : GlobalRewardObject {
        [SerializeField]
        TrophyCountReward[] m_TrophyCountRewards;

        void Awake() {
            SignalManager.Instance.SubscribeToSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>("OwnableItemStateChanged", OnOwnableItemStateChanged);
        }

        void OnOwnableItemStateChanged(GamePlayer i_Player, OwnableItem i_OwnableItem, OwnableItem.eState i_OldState, OwnableItem.eState i_NewState) {
            // Ignores non-trophy items, unchanged states and changes to anything other than Owned,
            // so only a real acquisition triggers a recount.
            if ((i_OwnableItem as TrophyDefinition) == null) return;
            if (i_OldState == i_NewState) return;
            if (i_NewState != OwnableItem.eState.Owned) return;
            // get the trophy count for the player
            OwnableItemManager manager = OwnableItemManager.Instance;
            if (manager == null) return;
            int trophyCount = 0;
            // Recounts across all sorted trophies instead of keeping a running total, so the count
            // stays correct even if an earlier change was missed.
            foreach (var trophy in manager.SortedTrophies) {
                if (trophy.GetStateForPlayer(i_Player) == OwnableItem.eState.Owned) {
                    ++trophyCount;
                }
            }

            List<Reward> rewards = new List<Reward>();
            foreach (var data in m_TrophyCountRewards) {
                foreach (var reward in data.GetEarnedRewards(trophyCount)) {
                    rewards.Add(reward);
                }
            }
            Reward.GiveRewardsToPlayer(i_Player, rewards.ToArray());
        }

        void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>("OwnableItemStateChanged", OnOwnableItemStateChanged);
        }

        [System.Serializable]
        class TrophyCountReward {

            [SerializeField]
            int m_TrophiesRequired;

            [SerializeField]
            ItemReward[] m_Rewards;

            public Reward[] GetEarnedRewards(int i_TrophyCount) {
                // Tiers are thresholds: with 4 trophies, tiers needing 1 and 4 both return their
                // rewards again. ItemReward's valid-state check keeps items already granted from
                // being given twice.
                if (i_TrophyCount < m_TrophiesRequired) return new Reward[0];
                return m_Rewards;
            }
        }


    }
}
