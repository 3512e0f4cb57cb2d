/*
 * Face item that sets the avatar's face style when applied and counts as equipped whenever the
 * face style matches, whatever colour index is asked for.
 */
using UnityEngine;

namespace Uno
{
	[System.Serializable]
	[CreateAssetMenu(fileName = "Face_", menuName = "uno/Face", order = 1)]
	public class FaceEntry : CustomizeItemEntry
	{
        [Header("Face Specific")]
		public CustomizeUtils.eFaceStyle m_FaceStyle;

		public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			avatar.FaceStyle = m_FaceStyle;
		}

		public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
		{
			return avatar.FaceStyle == m_FaceStyle;
		}
	}
}
