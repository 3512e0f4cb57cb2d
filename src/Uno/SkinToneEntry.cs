/*
 * A skin tone asset holding one color: applying it sets the avatar's SkinColor, and it counts as
 * equipped when the avatar's color equals the stored one, with colorIndex ignored.
 */
using UnityEngine;

namespace Uno
{
    [CreateAssetMenu(fileName = "SkinTone_", menuName = "uno/SkinTone", order = 4)]
    [System.Serializable]
    public class SkinToneEntry : CustomizeItemEntry
    {
        [Header("Skin Tone Specific")]
        public Color m_Color;

        public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
        {
            avatar.SkinColor = m_Color;
        }

        public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
        {
            return (avatar.SkinColor == m_Color);
        }
    }
}
