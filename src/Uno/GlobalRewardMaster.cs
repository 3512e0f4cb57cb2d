/*
 * Hub for global reward components. Awake makes this instance Current and forwards
 * "InitializeRewardObjects" to each GlobalRewardObject on the same object. Player reads the player
 * from GameDirector, or returns null when there is no GameDirector instance.
 */
using UnityEngine;

namespace Uno
{
	public class GlobalRewardMaster : MonoBehaviour
	{
		public static GlobalRewardMaster Current { get; private set; }

		public static GamePlayer Player { get { return GameDirector.Instance != null ? GameDirector.Instance.player : null; } }

		void Awake()
		{
			Current = this;

			SignalManager.Instance.SubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);
		}

		void OnInitializeRewardObjects()
		{
			foreach (var rewardObj in GetComponents<GlobalRewardObject>())
				rewardObj.InitializeRewards();
		}

		void OnDestroy()
		{
			if (Current == this)
				Current = null;

			SignalManager.Instance.UnsubscribeToSignal("InitializeRewardObjects", OnInitializeRewardObjects);
		}
	}
}
