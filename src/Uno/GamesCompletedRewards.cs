/*
 * Grants rewards for reaching a star count across many games. GamesCompletedData returns its
 * rewards only when both of its thresholds are met. GamesCompletedRewards answers each
 * "RecordStarsEarned" signal by queuing the matching rewards for the current game.
 */
using System;
using UnityEngine;

namespace Uno
{
	[Serializable]
	public class GamesCompletedData
	{
		[SerializeField]
		Int32 m_RequiredStarCount;

		[SerializeField]
		Int32 m_RequiredGameCount;

		[SerializeField]
		ItemReward[] m_Rewards;

		public Reward[] GetEarnedRewards(Int32 i_StarCount, Int32 i_GameCount)
		{
			// For example, with a need of 3 stars in 5 games, 3 stars in 4 games returns an empty
			// array, while 3 stars in 5 games returns the configured array itself.
			if(i_StarCount < m_RequiredStarCount || i_GameCount < m_RequiredGameCount)
				return new Reward[0];

			return m_Rewards;
		}
	}

	public class GamesCompletedRewards : GlobalRewardObject
	{
		[SerializeField]
		GamesCompletedData[] m_GameCompleted;

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal<GamePlayer, Int32>("RecordStarsEarned", OnStarsEarned);
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer, Int32>("RecordStarsEarned", OnStarsEarned);
		}

		void OnStarsEarned(GamePlayer i_Player, Int32 i_StarsEarned)
		{
			if (GameRewardMaster.Current == null)
				return;

			// The games in which the player has earned at least this many stars.
			var totalGameCount = 0;
			// SetStarCountForPlayer stores the best count before it emits the signal, so the game
			// just played is included in this tally.
			foreach (var game in OwnableItemManager.Instance.SortedGames)
			{
				if (game.GetStarCountForPlayer(i_Player) >= i_StarsEarned)
					++totalGameCount;
			}
			foreach (var gameCompleted in m_GameCompleted)
			{
				foreach(var reward in gameCompleted.GetEarnedRewards(i_StarsEarned, totalGameCount))
					GameRewardMaster.Current.EarnedRewards.Add(reward);
			}
		}
	}
}
