/*
 * Coordinates the GameRewardObject components on one game's object for the length of a game. On
 * "StartTrackingGame" with its own GameDefinition, it becomes Current, starts a fresh reward list,
 * starts each reward object, and subscribes to the game-over, stop and give signals. Reward
 * objects fill EarnedRewards during play and at game over. "GiveGameRewards" grants that list, and
 * "StopTrackingGame" stops the objects, clears Current and drops the per-game subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Uno
{
	public class GameRewardMaster : MonoBehaviour
	{
		[SerializeField]
		GameDefinition _GameDefinition;

		/// <summary>
		/// Set on game over and cleared when tracking starts, so repeated "GameOver" signals in one
		/// game reach the reward objects only once.
		/// </summary>
		bool m_GameEnded;

		public GameDefinition Game { get { return _GameDefinition; } }

		public static GameRewardMaster Current { get; private set; }

		public List<Reward>EarnedRewards { get; private set; }

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);
			SignalManager.Instance.SubscribeToSignal<GameDefinition>("StartTrackingGame", OnStartTrackingGame);
		}

		void OnInitializeRewardObjects()
		{
			foreach (var rewardObj in GetComponents<GameRewardObject>())
				rewardObj.InitializeRewards();
		}

		void OnStartTrackingGame(GameDefinition i_GameDefinition)
		{
			// Every master hears this signal, and only the one whose definition matches starts
			// tracking.
			if (_GameDefinition != i_GameDefinition)
				return;

			Current = this;
			m_GameEnded = false;

			EarnedRewards = new List<Reward>();

			foreach (var rewardObj in GetComponents<GameRewardObject>())
				rewardObj.StartTracking();

			SignalManager.Instance.SubscribeToSignal("StopTrackingGame", OnStopTrackingGame);
			SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);

			SignalManager.Instance.SubscribeToSignal<GamePlayer>("GiveGameRewards", OnGiveGameRewards);
		}

		void OnGameOver()
		{
			if (m_GameEnded)
				return;

			m_GameEnded = true;
			foreach (var rewardObj in GetComponents<GameRewardObject>())
				rewardObj.OnGameOver();
		}

		void OnGiveGameRewards(GamePlayer i_Player)
		{
			// Granting does not clear the list; a new list is created only when the next game
			// starts tracking.
			Reward.GiveRewardsToPlayer(i_Player, EarnedRewards.ToArray());
		}

		void OnStopTrackingGame()
		{
			foreach (var rewardObj in GetComponents<GameRewardObject>())
				rewardObj.StopTracking();

			Current = null;

			SignalManager.Instance.UnsubscribeToSignal("StopTrackingGame", OnStopTrackingGame);
			SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);

			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("GiveGameRewards", OnGiveGameRewards);
		}

		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);

			// The per-game signals are also unsubscribed here, in case the object is destroyed while a
			// game is still being tracked.
			SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
			SignalManager.Instance.UnsubscribeToSignal("StopTrackingGame", OnStopTrackingGame);
			SignalManager.Instance.UnsubscribeToSignal<GamePlayer>("GiveGameRewards", OnGiveGameRewards);

			SignalManager.Instance.UnsubscribeToSignal<GameDefinition>("StartTrackingGame", OnStartTrackingGame);
		}
	}
}
