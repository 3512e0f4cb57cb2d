/*
 * Writes a gold amount as plain decimal text into its label.
 */
using UnityEngine;

using TMPro;

public class DailyRewardGoldCell : MonoBehaviour
{
	[SerializeField]
	TextMeshProUGUI m_Value;

	public void SetGoldValue(int i_Value)
	{
		m_Value.text = i_Value.ToString();
	}
}
