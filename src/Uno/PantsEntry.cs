/*
 * Pants item with base and logo colour pairs and a mask texture. Applying it copies the chosen
 * pair and the texture to the avatar's pants properties, and it reads as equipped only when all
 * three match.
 */
using UnityEngine;

namespace Uno
{
	[System.Serializable]
	[CreateAssetMenu(fileName = "Pants_", menuName = "uno/Pants", order = 6)]
	public class PantsEntry : CustomizeItemEntry
	{
        [Header("Pants Specific")]
		public CustomizeItemEntry.ColorPair[] m_Colors;
		public Texture2D m_Texture;

		public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			// colorIndex must be below m_Colors.Length.
			avatar.PantsColor = m_Colors[colorIndex].ColorA;
			avatar.PantsLogoColor = m_Colors[colorIndex].ColorB;
			avatar.PantsTexture = m_Texture;
		}

		public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			return avatar.PantsColor == m_Colors[colorIndex].ColorA && 
				avatar.PantsLogoColor == m_Colors[colorIndex].ColorB &&
				(avatar.PantsTexture == m_Texture);
		}

		public override int NumColorsAvailable()
		{
			return m_Colors.Length;
		}
	}
}
