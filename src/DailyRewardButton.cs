/*
 * Shows one day's slot in the daily reward strip as either an earned cell or a locked cell. Each
 * setter fills one of the two DailyRewardCell children, activates it and hides the other, so only
 * one variant shows at a time. Gold, item and sale rewards are all routed the same way. Item
 * rewards first look up a category image from the item's code name.
 */
using UnityEngine;
using Uno;

public class DailyRewardButton : MonoBehaviour
{
	[SerializeField]
	private DailyRewardCell m_Earned;
	[SerializeField]
	private DailyRewardCell m_Locked;
	
	public void SetGoldReward(int i_Value, bool i_IsEarned)
	{
		if (i_IsEarned)
		{
			m_Earned.SetGoldReward(i_Value);
			m_Earned.gameObject.SetActive(true);
			m_Locked.gameObject.SetActive(false);
		}else
		{
			m_Locked.SetGoldReward(i_Value);
			m_Locked.gameObject.SetActive(true);
			m_Earned.gameObject.SetActive(false);
		}
	}

	public void SetItemReward(OwnableItem i_Item, int i_CellLoaderIndex, bool i_IsEarned)
	{
		string categoryImageName = null;
		string categoryBundleName = null;
        // Both outputs start as null and are passed on as they come back. The earned and locked
        // cells use the same category image.
        OwnableItemManager.Instance.m_CustomizeCategories.GetCategoryImageFromItemName(i_Item.CodeName, out categoryImageName, out categoryBundleName);
		if (i_IsEarned)
		{
			// The cell is activated before it is filled because filling it starts an icon
			// coroutine, and Unity cannot start a coroutine on an inactive object.
			m_Earned.gameObject.SetActive(true);
			m_Earned.SetItemReward(i_Item.DisplayName, categoryImageName, categoryBundleName, i_CellLoaderIndex);
			m_Locked.gameObject.SetActive(false);
		}else
		{
			m_Locked.gameObject.SetActive(true);
			// A locked item cell shows "?" instead of the item's name but still shows its category
			// image.
			m_Locked.SetItemReward("?", categoryImageName, categoryBundleName, i_CellLoaderIndex);
			m_Earned.gameObject.SetActive(false);
		}
	}

	public void SetSaleReward(bool i_IsEarned)
	{
		if (i_IsEarned)
		{
			m_Earned.SetSaleReward();
			m_Earned.gameObject.SetActive(true);
			m_Locked.gameObject.SetActive(false);
		}else
		{
			m_Locked.SetSaleReward();
			m_Locked.gameObject.SetActive(true);
			m_Earned.gameObject.SetActive(false);
		}
	}
}
