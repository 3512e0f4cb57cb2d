/*
 * During an episode, counts "RecordStarsEarned" signals by star value and adds to the master's
 * EarnedRewards the rewards of each GamesCompletedData entry whose thresholds that count meets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class EpisodeGamesCompletedRewards : EpisodeRewardObject
	{
		[SerializeField]
		GamesCompletedData[] m_GamesCompleted;

		Dictionary<Int32, Int32> m_StarsEarned;

		public override void StartTracking()
		{
			SignalManager.Instance.SubscribeToSignal<GamePlayer, Int32>("RecordStarsEarned", OnStarsEarned);
			m_StarsEarned = new Dictionary<Int32, Int32>();
		}

		void OnStarsEarned(GamePlayer i_Player, Int32 i_StarsEarned)
		{
			Int32 count;
			// Counts are keyed by the exact star value, so a 3-star game does not raise the count
			// kept for 2 stars.
			count = m_StarsEarned.TryGetValue(i_StarsEarned, out count) ? count : 0;
			++count;

			m_StarsEarned[i_StarsEarned] = count;

			foreach (var gameCompleted in m_GamesCompleted)
			{
				foreach (var reward in gameCompleted.GetEarnedRewards(i_StarsEarned, count))
					Master.EarnedRewards.Add(reward);
			}
		}

		public override void StopTracking()
		{
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer, Int32>("RecordStarsEarned", OnStarsEarned);
		}
	}
}
