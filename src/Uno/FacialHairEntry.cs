/*
 * Facial hair item whose apply does nothing and which never reads as equipped, so it is never the
 * item saved for its category.
 */
using UnityEngine;

namespace Uno
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "FacialHair_", menuName = "uno/FacialHair", order = 2)]
    public class FacialHairEntry : CustomizeItemEntry
    {
        public override void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
        {
        }
        public override bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0)
        {
            return false;
        }
    }
}
