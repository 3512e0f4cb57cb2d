/*
 * Turns the stars earned within one game into rewards that depend on the session type. In
 * freeplay, stars queue economy and item rewards in the game master's list. In an episode, stars
 * add economy to the episode master's running total and items to its list. SetScoreMeterData
 * copies the same per-star economy amounts into the score meter's three goals.
 */
using System;
using UnityEngine;

namespace Uno
{
	public class StarsInGameReward : GameRewardObject
	{
		[SerializeField]
		ItemReward m_PlayedInEpisodeReward;

		[SerializeField]
		EconomyReward m_1StarEpisodeReward;
		[SerializeField]
		EconomyReward m_2StarEpisodeReward;
		[SerializeField]
		EconomyReward m_3StarEpisodeReward;
		[SerializeField]
		ItemReward[] m_3StarEpisodeItemRewards;

		[SerializeField]
		EconomyReward m_1StarFreeplayReward;
		[SerializeField]
		EconomyReward m_2StarFreeplayReward;
		[SerializeField]
		EconomyReward m_3StarFreeplayReward;
		[SerializeField]
		ItemReward[] m_3StarFreeplayItemRewards;

		/// <summary>
		/// Read once in StartTracking; OnStarEarned and SetScoreMeterData both branch on it, so
		/// they follow the session only after tracking starts.
		/// </summary>
		SessionBase.eType m_SessionType;

		Int32 m_StarsEarned;

		public void SetScoreMeterData(ScoreMeterGoal.Data[] i_Data)
		{
			if (i_Data.Length != 3)
			{
				Debug.LogWarningFormat(gameObject, "StarsInGameReward.SetScoreMeterData '{0}' Expected goalData 3 Stars found '{1}'.", name, i_Data.Length);
				return;
			}

			switch(m_SessionType)
			{
			case SessionBase.eType.FREEPLAY:
				i_Data[0].reward = m_1StarFreeplayReward.Amount;
				i_Data[1].reward = m_2StarFreeplayReward.Amount;
				i_Data[2].reward = m_3StarFreeplayReward.Amount;
				return;
			case SessionBase.eType.EPISODE:
				i_Data[0].reward = m_1StarEpisodeReward.Amount;
				i_Data[1].reward = m_2StarEpisodeReward.Amount;
				i_Data[2].reward = m_3StarEpisodeReward.Amount;
				return;
			}
		}

		public override void InitializeRewards()
		{
			m_PlayedInEpisodeReward.Item = Master.Game;
		}

		public override void StartTracking()
		{
			m_SessionType = GameDirector.Instance.session.type;

			// Episode sessions queue the played-in-episode reward as soon as tracking starts,
			// which needs EpisodeRewardMaster.Current to be set already.
			if(m_SessionType == SessionBase.eType.EPISODE)
				EpisodeRewardMaster.Current.EarnedRewards.Add(m_PlayedInEpisodeReward);

			m_StarsEarned = 0;
		}

		public void OnStarEarned()
		{
			++m_StarsEarned;

			switch(m_SessionType)
			{
			case SessionBase.eType.FREEPLAY:
			// Any session type other than episode is handled as freeplay.
			default:
				// Each call counts one more star, so the first three calls queue the 1-, 2- and
				// 3-star rewards in turn, and later calls add nothing.
				switch (m_StarsEarned)
				{
				case 1:
					Master.EarnedRewards.Add(m_1StarFreeplayReward);
					break;
				case 2:
					Master.EarnedRewards.Add(m_2StarFreeplayReward);
					break;
				case 3:
					Master.EarnedRewards.Add(m_3StarFreeplayReward);
					foreach (var item3StarReward in m_3StarFreeplayItemRewards)
					Master.EarnedRewards.Add(item3StarReward);
					break;
				}
				return;
			case SessionBase.eType.EPISODE:
				if (EpisodeRewardMaster.Current == null)
					return;

				switch (m_StarsEarned)
				{
				case 1:
					// Episode economy is summed, not listed: with amounts of 10, 20 and 30, three
					// stars add 60, which is later granted as one EconomyReward.
					EpisodeRewardMaster.Current.EarnedEconomy += m_1StarEpisodeReward.Amount;
					break;
				case 2:
					EpisodeRewardMaster.Current.EarnedEconomy += m_2StarEpisodeReward.Amount;
					break;
				case 3:
					EpisodeRewardMaster.Current.EarnedEconomy += m_3StarEpisodeReward.Amount;
					foreach (var item3StarReward in m_3StarEpisodeItemRewards)
						EpisodeRewardMaster.Current.EarnedRewards.Add(item3StarReward);
					break;
				}
				return;
			}
		}

		public override void StopTracking()
		{
		}
	}
}
