/*
 * Grants item rewards each time the "kPlayerEconomyChange" signal reports a player's amount,
 * subscribing in Awake and unsubscribing in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class AccumulateGoldRewards : GlobalRewardObject
	{
		[Serializable]
		class EconomyGoal
		{
			[SerializeField]
			String _Name;

			public Int32 m_GoalAmount;

			public ItemReward[] m_Rewards;
		}

		[SerializeField]
		EconomyGoal[] m_EconomyGoals;

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal<GamePlayer, Int32>("kPlayerEconomyChange", OnEconomyChanged);
		}

		void OnEconomyChanged(GamePlayer i_Player, Int32 i_Amount)
		{
			List<Reward> rewards = new List<Reward>();
			foreach (var goal in m_EconomyGoals)
			{
				// Every goal at or below the amount counts, so an amount of 600 against goals of
				// 100 and 500 grants both sets, and nothing records that a goal was already met.
				if (i_Amount >= goal.m_GoalAmount)
				{
					foreach (var reward in goal.m_Rewards)
						rewards.Add(reward);
				}
			}

			Reward.GiveRewardsToPlayer(i_Player, rewards.ToArray());
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer, Int32>("kPlayerEconomyChange", OnEconomyChanged);
		}
	}
}
