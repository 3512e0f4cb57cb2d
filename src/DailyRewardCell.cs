/*
 * Switches one reward cell between its gold, item and sale views. Each setter fills the matching
 * child view and leaves only that child active.
 */
using UnityEngine;

public class DailyRewardCell : MonoBehaviour
{
	[SerializeField]
	private DailyRewardGoldCell m_GoldCell;
	[SerializeField]
	private DailyRewardItemCell m_ItemCell;
	[SerializeField]
	private DailyRewardSaleCell m_SaleCell;

	public void SetGoldReward(int i_Value)
	{
		m_GoldCell.SetGoldValue(i_Value);

		m_GoldCell.gameObject.SetActive(true);
		m_ItemCell.gameObject.SetActive(false);
		m_SaleCell.gameObject.SetActive(false);
	}

	public void SetItemReward(string i_Name, string i_ImageName, string i_ImageBundle, int i_CellLoaderIndex)
	{
		m_ItemCell.DisplayName = i_Name;
		// The item cell is shown before SetIcon because SetIcon starts a coroutine on it, which
		// needs an active object.
		m_ItemCell.gameObject.SetActive(true);
		m_ItemCell.SetIcon(i_ImageName, i_ImageBundle, i_CellLoaderIndex);

		m_GoldCell.gameObject.SetActive(false);
		m_SaleCell.gameObject.SetActive(false);
	}

	public void SetSaleReward()
	{
		m_SaleCell.gameObject.SetActive(true);
		m_GoldCell.gameObject.SetActive(false);
		m_ItemCell.gameObject.SetActive(false);
	}
}
