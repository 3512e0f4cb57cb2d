/*
 * At game over, queues into the game master's EarnedRewards the rewards of every requirement the
 * player's score reaches; a score of 500 against requirements of 100 and 1000 adds only the first
 * set.
 */
using System;
using UnityEngine;

namespace Uno
{

	public class Score_Reward : GameRewardObject
	{
		[Serializable]
		class ScoreRequirement
		{
			public Int32 Score_Requirement;
			public ItemReward[] m_Rewards;
		}

		[SerializeField]
		ScoreRequirement[] requirements;

		public override void OnGameOver()
		{
			int curScore = GameDirector.Instance.player.gameScore;

			foreach(var score_req in requirements)
			{
				if (curScore >= score_req.Score_Requirement)
				{
					foreach (var reward in score_req.m_Rewards)
						Master.EarnedRewards.Add(reward);
				}
			}
		}
	}
}
