/*
 * Queues placement rewards for an episode. StartTracking subscribes to the first, second and third
 * place signals, and StopTracking removes them. Each handler passes its place's item list and
 * economy reward to GiveRewards. GiveRewards adds them, plus the any-place rewards, to the
 * master's EarnedRewards, so they reach the player only when the master later gives the episode
 * rewards.
 */
using UnityEngine;

namespace Uno
{
	public class EpisodePlacementReward : EpisodeRewardObject
	{
		[SerializeField]
		ItemReward[] m_FirstPlaceRewards;
		[SerializeField]
		EconomyReward m_FirstPlaceEconomy;

		[SerializeField]
		ItemReward[] m_SecondPlaceRewards;
		[SerializeField]
		EconomyReward m_SecondPlaceEconomy;
		[SerializeField]
		ItemReward[] m_ThirdPlaceRewards;
		[SerializeField]
		EconomyReward m_ThirdPlaceEconomy;

		[SerializeField]
		ItemReward[] m_AnyPlaceRewards;

		public override void StartTracking()
		{
			SignalManager.Instance.SubscribeToSignal("1stPlaceFSMEvent", OnEpisode1stPlace);
			SignalManager.Instance.SubscribeToSignal("2ndPlaceFSMEvent", OnEpisode2ndPlace);
			SignalManager.Instance.SubscribeToSignal("3rdPlaceFSMEvent", OnEpisode3rdPlace);
		}

		void GiveRewards(ItemReward[] i_PlacementRewards, EconomyReward i_EconomyReward)
		{
			// Placement signals that arrive outside the episode outro are ignored, so nothing is
			// queued then.
			if (!EpisodeSession.IsOutro)
				return;

			// Only the economy reward is optional; both item arrays are iterated directly.
			if (i_EconomyReward != null)
				Master.EarnedRewards.Add(i_EconomyReward);

			foreach (var placeReward in i_PlacementRewards)
				Master.EarnedRewards.Add(placeReward);

			foreach (var anyReward in m_AnyPlaceRewards)
				Master.EarnedRewards.Add(anyReward);
		}

		void OnEpisode1stPlace()
		{
			GiveRewards(m_FirstPlaceRewards, m_FirstPlaceEconomy);
		}

		void OnEpisode2ndPlace()
		{
			GiveRewards(m_SecondPlaceRewards, m_SecondPlaceEconomy);
		}

		void OnEpisode3rdPlace()
		{
			GiveRewards(m_ThirdPlaceRewards, m_ThirdPlaceEconomy);
		}

		public override void StopTracking()
		{
			SignalManager.Instance.UnsubscribeToSignal("1stPlaceFSMEvent", OnEpisode1stPlace);
			SignalManager.Instance.UnsubscribeToSignal("2ndPlaceFSMEvent", OnEpisode2ndPlace);
			SignalManager.Instance.UnsubscribeToSignal("3rdPlaceFSMEvent", OnEpisode3rdPlace);
		}
	}
}
