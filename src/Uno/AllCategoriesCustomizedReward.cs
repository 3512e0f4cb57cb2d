/*
 * Gives the configured item rewards to the current player each time the parameterless
 * "ItemEquipped" signal fires, and skips the grant when GlobalRewardMaster reports no player.
 */
using UnityEngine;

namespace Uno
{
	public class AllCategoriesCustomizedReward : GlobalRewardObject
	{
		[SerializeField]
		ItemReward[] m_Rewards;

		void Awake()
		{
			SignalManager.Instance.SubscribeToSignal("ItemEquipped", OnItemEquipped);
		}
		
		void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal("ItemEquipped", OnItemEquipped);
		}
		
		void OnItemEquipped()
		{
			var player = GlobalRewardMaster.Player;
			if (player == null)
				return;

			Reward.GiveRewardsToPlayer(player, m_Rewards);
		}
	}
}
