/*
 * An accessory item: applying it spawns the item's prefab in the slot for its type and sets that
 * slot's colour index. It reads as equipped when this same item is worn in that colour, or, for an
 * entry with no prefab, when its slot is empty.
 */
using UnityEngine;

namespace Uno
{
	[System.Serializable]
	[CreateAssetMenu(fileName = "Accessory_", menuName = "uno/Accessory", order = 8)]
	public class AccessoryEntry : CustomizeItemEntry
	{
        [Header("Accessory Specific")]
		public GameObject Blueprint;
		public CustomizeItemEntry.ColorPair [] Colors;
		public CustomizeUtils.eAccessoryType AccessoryType;
		public GameObject[] AltBlueprints;
		public CustomizeUtils.eAccessoryType[] ForceAltTypes;
		public int[] ForceAltIndexes;

		public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			avatar.AddAccessory(this);
			avatar.SetAccessoryColor(AccessoryType, colorIndex);
		}

		public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			// An entry without a prefab stands for an empty slot of its type.
			if (Blueprint == null)
			{
				return ! avatar.HasAnythingEquipped(AccessoryType);
			}

			return avatar.HasAccessory(this) && avatar.GetAccessoryColor(AccessoryType) == colorIndex;
		}

		/// <summary>
		/// An accessory without colour pairs still has its one look.
		/// </summary>
		public override int NumColorsAvailable()
		{
			return Mathf.Max(1, Colors.Length);
		}
   }
}
