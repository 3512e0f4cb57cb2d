/*
 * Shirt item carrying colour pairs, a mask texture, an arm style and a top style. Applying it
 * writes all five to the avatar, and it reads as equipped only when colour A, colour B, texture,
 * arm style and top style all match the chosen pair.
 */
using UnityEngine;

namespace Uno
{
	[System.Serializable]
	[CreateAssetMenu(fileName = "Shirt_", menuName = "uno/Shirt", order = 5)]
	public class ShirtEntry : CustomizeItemEntry
	{
        [Header("Shirt Specific")]
		public Texture2D m_Texture;
		public CustomizeItemEntry.ColorPair[] m_Colors;
		public CustomizeUtils.eArms m_ArmStyle;
		public CustomizeUtils.eTop m_TopStyle;

		public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			// colorIndex must be below m_Colors.Length; the same pair is checked again in
			// IsEquippedToPlayer.
			avatar.ShirtColor = m_Colors[colorIndex].ColorA;
			avatar.LogoColor = m_Colors[colorIndex].ColorB;
			avatar.ShirtTexture = m_Texture;
			avatar.ArmStyle = m_ArmStyle;
			avatar.TopStyle = m_TopStyle;
		}

		public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			if (avatar.ShirtColor == m_Colors[colorIndex].ColorA &&
				avatar.LogoColor == m_Colors[colorIndex].ColorB &&
				(avatar.ShirtTexture == m_Texture) &&
				avatar.ArmStyle == m_ArmStyle &&
				avatar.TopStyle == m_TopStyle)
			{
				return true;
			}

			return false;
		}

		public override int NumColorsAvailable()
		{
			return m_Colors.Length;
		}
	}
}
