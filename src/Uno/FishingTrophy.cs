/*
 * Grants its item rewards at game over only if at least one fish of each color index below kLast
 * was hooked between StartTracking and StopTracking. OnCaughtFish counts FishHooked signals per
 * color, and StartTracking zeroes the counts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Uno
{
	public class FishingTrophy : GameRewardObject
	{
		[SerializeField]
		private ItemReward[] m_earnedFishReward = null;
		private int[] m_fishCaught = new int[(int)FishController.eFishColor.kLast];

		public override void StartTracking()
		{
			FishSignal.Instance.SubscribeToSignal<FishController>("FishHooked", OnCaughtFish);

			for (int i = 0; i < m_fishCaught.Length; ++i)
				m_fishCaught[i] = 0;
		}

		public override void OnGameOver()
		{
			// Apply trophy rewards.
			bool bRewardable = true;
			for (int i = 0; i < m_fishCaught.Length; ++i)
			{
				if (m_fishCaught[i] == 0)
				{
					bRewardable = false;
					break;
				}
			}

			if (bRewardable)
			{
				for (int i = 0; i < m_earnedFishReward.Length; ++i)
				{
					Master.EarnedRewards.Add(m_earnedFishReward[i]);
				}
			}
		}

		public override void StopTracking()
		{
			FishSignal.Instance.UnsubscribeToSignal<FishController>("FishHooked", OnCaughtFish);
		}

		private void OnCaughtFish(FishController _fish)
		{
			m_fishCaught[(int)_fish.FishColor]++;
		}
	}
}
