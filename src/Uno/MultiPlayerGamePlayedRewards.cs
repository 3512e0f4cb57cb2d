/*
 * When a multiplayer game completes, gives the global reward master's player every tier whose
 * required player count matches exactly. It listens to the completion signal only between Awake
 * and OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno {
    public class MultiPlayerGamePlayedRewards : GlobalRewardObject {
        [SerializeField]
        Data[] m_Data;

        void Awake() {
            SignalManager.Instance.SubscribeToSignal<int>("MultiPlayerGameCompleted", OnMultiPlayerGameCompleted);
        }

        void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal<int>("MultiPlayerGameCompleted", OnMultiPlayerGameCompleted);
        }

        void OnMultiPlayerGameCompleted(int i_NumPlayers) {
            List<Reward> rewards = new List<Reward>();
            foreach (var data in m_Data) {
                foreach (var reward in data.GetEarnedRewards(i_NumPlayers)) {
                    rewards.Add(reward);
                }
            }
            // The signal carries only a player count, so the rewards go to
            // GlobalRewardMaster.Player.
            Reward.GiveRewardsToPlayer(GlobalRewardMaster.Player, rewards.ToArray());
        }

        [System.Serializable]
        class Data {

            [SerializeField]
            int m_RequiredPlayerCount;

            [SerializeField]
            ItemReward[] m_Rewards;

            public Reward[] GetEarnedRewards(int i_PlayerCount) {
                // This is an exact match, unlike the threshold checks in the other reward objects:
                // a tier for 3 players pays nothing after a 4-player game.
                if (i_PlayerCount == m_RequiredPlayerCount) {
                    return m_Rewards;
                }
                return new Reward[0];
            }
        }
    }
}
