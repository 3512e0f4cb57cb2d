/*
 * Grants item rewards whenever an ownable item becomes owned, picking every tier whose threshold
 * the player's saved purchase count meets. It subscribes to the state-change signal in Awake and
 * unsubscribes in OnDestroy, so it only listens while the object exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno {
    public class ItemsPurchasedRewards : GlobalRewardObject {
        [SerializeField]
        Data[] m_Data;

        void Awake() {
            SignalManager.Instance.SubscribeToSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>("OwnableItemStateChanged", OnOwnableItemStateChanged);
        }

        void OnOwnableItemStateChanged(GamePlayer i_Player, OwnableItem i_OwnableItem, OwnableItem.eState i_OldState, OwnableItem.eState i_NewState) {
            // Only transitions into Owned count; other state changes grant nothing.
            if (i_NewState != OwnableItem.eState.Owned) return;
            List<Reward> rewards = new List<Reward>();
            foreach (var data in m_Data) {
                // Tiers are not exclusive: with a purchase count of 5, tiers requiring 2 and 5
                // both pay out.
                foreach (var reward in data.GetEarnedRewards(i_Player.data.m_PurchaseCount)) {
                    rewards.Add(reward);
                }
            }
            // The list may be empty. Each item reward's own valid-state check filters out items
            // the player has already moved past.
            Reward.GiveRewardsToPlayer(i_Player, rewards.ToArray());
        }

        void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>("OwnableItemStateChanged", OnOwnableItemStateChanged);
        }

        [System.Serializable]
        class Data {
            [SerializeField]
            int m_RequiredItemsPurchasedCount;

            [SerializeField]
            ItemReward[] m_Rewards;

            public Reward[] GetEarnedRewards(int i_ItemsPurchasedCount) {
                if (i_ItemsPurchasedCount >= m_RequiredItemsPurchasedCount) {
                    return m_Rewards;
                }
                return new Reward[0];
            }
        }
    }
}
