/*
 * Item reward view. The name property reads and writes the label directly, and the icon loads
 * asynchronously through the daily reward window's shared image loader.
 */
using UnityEngine;

using TMPro;

public class DailyRewardItemCell : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _DisplayName;
	[SerializeField]
	Renderer m_Icon;

	public string DisplayName 
	{ 
		get { return _DisplayName.text; }
		set { _DisplayName.text = value; }
	}

	public void SetIcon(string i_ImageName, string i_ImageBundle, int i_CellLoaderIndex)
	{
		// CellImageLoader is static and is only set between DailyRewardUI.OnShow and OnClose.
		StartCoroutine(DailyRewardUI.CellImageLoader.SetRendererWithGameImage(m_Icon, i_ImageName, i_ImageBundle, i_CellLoaderIndex));
	}
}
