/*
 * Base for components that collect episode rewards. Awake caches the EpisodeRewardMaster on the
 * same game object, and that master calls StartTracking and StopTracking as an episode begins and
 * ends.
 */
using UnityEngine;

namespace Uno
{
	[RequireComponent(typeof(EpisodeRewardMaster))]
	public abstract class EpisodeRewardObject : RewardObject
	{
		public EpisodeRewardMaster Master { get; private set; }

		void Awake()
		{
			Master = GetComponent<EpisodeRewardMaster>();

			if (Master == null)
				Debug.LogErrorFormat(gameObject, "EpisodeRewardObject.Awake '{0}' - Missing EpisodeRewardMaster.", name);
		}

		public abstract void StartTracking();
		public abstract void StopTracking();
	}
}
