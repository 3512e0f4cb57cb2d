/*
 * Base for components that collect rewards during a single game. Awake caches the
 * GameRewardMaster, and that master calls the StartTracking, OnGameOver and StopTracking hooks,
 * which are empty by default.
 */
using UnityEngine;

namespace Uno
{
	[RequireComponent(typeof(GameRewardMaster))]
	public abstract class GameRewardObject : RewardObject
	{
		public GameRewardMaster Master { get; private set; }

		void Awake()
		{
			Master = GetComponent<GameRewardMaster>();

			if (Master == null)
				Debug.LogErrorFormat(gameObject, "GameRewardObject.Awake '{0}' - Missing GameRewardMaster.", name);
		}

		public virtual void StartTracking()
		{
		}

		public virtual void OnGameOver()
		{
		}

		public virtual void StopTracking()
		{
		}
	}
}
