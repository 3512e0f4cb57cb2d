/*
 * Coordinates the reward objects attached to one episode's game object. On "StartTrackingEpisode"
 * for its own EpisodeDefinition, it becomes Current, resets the earned list and economy, starts
 * each EpisodeRewardObject, and subscribes to the stop and give signals. "StopTrackingEpisode"
 * stops those objects, clears Current and drops those subscriptions. Reward objects add to
 * EarnedRewards and EarnedEconomy during play. "GiveEpisodeRewards" grants the collected list,
 * with the economy total folded into one EconomyReward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Uno
{
	public class EpisodeRewardMaster : MonoBehaviour
	{
		[SerializeField]
		EpisodeDefinition _EpisodeDefinition;

		[SerializeField]
		string m_NotificationMessage = "You earned {0} Economy!";
		[SerializeField]
		bool m_InstantNotification;
		[SerializeField]
		bool m_MainMenuNotification;

		/// <summary>
		/// This one instance is reused for every episode grant; its Amount is overwritten with the
		/// total just before it is added to the list.
		/// </summary>
		EconomyReward m_EarnedEconomy = new EconomyReward();

		public static EpisodeRewardMaster Current { get; private set; }

		public EpisodeDefinition Episode { get { return _EpisodeDefinition; } }
		public List<Reward> EarnedRewards { get; private set; }
		public Int32 EarnedEconomy { get; set; }

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);
			SignalManager.Instance.SubscribeToSignal<EpisodeDefinition>("StartTrackingEpisode", OnStartTrackingEpisode);
		}

		void OnInitializeRewardObjects()
		{
			foreach (var rewardObj in GetComponents<EpisodeRewardObject>())
				rewardObj.InitializeRewards();
		}

		void OnStartTrackingEpisode(EpisodeDefinition i_EpisodeDefinition)
		{
			// Every master receives this signal, so only the one whose definition matches takes
			// part.
			if (_EpisodeDefinition != i_EpisodeDefinition)
				return;

			Current = this;

			EarnedRewards = new List<Reward>();
			EarnedEconomy = 0;

			foreach (var rewardObj in GetComponents<EpisodeRewardObject>())
				rewardObj.StartTracking();

			SignalManager.Instance.SubscribeToSignal("StopTrackingEpisode", OnStopTrackingEpisode);
			SignalManager.Instance.SubscribeToSignal<GamePlayer>("GiveEpisodeRewards", OnGiveEpisodeRewards);
		}

		void OnGiveEpisodeRewards(GamePlayer i_Player)
		{
			// A zero or negative total adds no economy entry. The entry is appended to
			// EarnedRewards itself, and that list is recreated only when tracking starts again.
			if(EarnedEconomy > 0)
			{
				m_EarnedEconomy.Amount = EarnedEconomy;
				EarnedRewards.Add(m_EarnedEconomy);
			}

			Reward.GiveRewardsToPlayer(i_Player, EarnedRewards.ToArray());
		}

		void OnStopTrackingEpisode()
		{
			foreach (var rewardObj in GetComponents<EpisodeRewardObject>())
				rewardObj.StopTracking();

			Current = null;

			SignalManager.Instance.UnsubscribeToSignal("StopTrackingEpisode", OnStopTrackingEpisode);
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("GiveEpisodeRewards", OnGiveEpisodeRewards);
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);
			SignalManager.Instance.UnsubscribeToSignal("StopTrackingEpisode", OnStopTrackingEpisode);
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("GiveEpisodeRewards", OnGiveEpisodeRewards);

			SignalManager.Instance.UnsubscribeToSignal<EpisodeDefinition>("StartTrackingEpisode", OnStartTrackingEpisode);
		}
	}
}
