/*
 * Exposes the popup's reward amount label as a readable and writable string.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
	public class EconomyRewardPopUp : MonoBehaviour
	{
		[SerializeField] TextMeshProUGUI		_Amount;

		public string Amount
		{
			get { return _Amount.text; }
			set { _Amount.text = value; }
		}
	}
}
