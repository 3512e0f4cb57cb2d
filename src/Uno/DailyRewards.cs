/*
 * Chooses and grants one daily reward from a list of pools when the "GiveDailyReward" signal
 * arrives. The streak count kept on DailyRewardUI picks the pool. Each pool returns the first of
 * its item rewards the player can receive, or else its economy fallback. A birthday reward is
 * added when it can be given and the account is at least 365 days old. QueryReward shows a pool's
 * reward without granting it, and returns null for an index out of range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class DailyRewards : GlobalRewardObject
	{
		[Serializable]
		class DailyRewardPool
		{
			[SerializeField]
			string m_DebugName;

			public ItemReward[] m_ItemRewardPool;
			public EconomyReward m_EconomyFallback;

			public Reward GetRewardForPlayer(GamePlayer i_Player)
			{
				foreach (var itemReward in m_ItemRewardPool)
				{
					if (itemReward.CanGiveToPlayer(i_Player))
						return itemReward;
				}

				return m_EconomyFallback;
			}
		}

		[SerializeField]
		DailyRewardPool[] m_DailyRewardPools;

		[SerializeField]
		ItemReward m_BirthdayReward;

		public Reward QueryReward(GamePlayer i_Player, Int32 i_RewardIndex)
		{
			if (i_RewardIndex < 0 || i_RewardIndex >= m_DailyRewardPools.Length)
				return null;

			return m_DailyRewardPools[i_RewardIndex].GetRewardForPlayer(i_Player);
		}

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal<GamePlayer>("GiveDailyReward", GiveDailyReward);
		}

		void GiveDailyReward(GamePlayer i_Player)
		{
			if (m_DailyRewardPools == null || m_DailyRewardPools.Length == 0)
				return;

			List<Reward> rewards = new List<Reward>(1);

			// This wraps the streak into range and writes it back, so with 7 pools a streak of 9
			// selects pool 2 and stores 2.
			int index = DailyRewardUI.StreakCount % m_DailyRewardPools.Length;
			DailyRewardUI.StreakCount = index;

			rewards.Add(m_DailyRewardPools[index].GetRewardForPlayer(i_Player));

			if (m_BirthdayReward.CanGiveToPlayer(i_Player) && DailyRewardUI.TimeSinceCreation.Days >= 365)
			{
				rewards.Add(m_BirthdayReward);

				DailyRewardUI.ShowBirthdayUI = true;
			}

			Reward.GiveRewardsToPlayer(i_Player, rewards.ToArray());
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("GiveDailyReward", GiveDailyReward);
		}
	}
}
