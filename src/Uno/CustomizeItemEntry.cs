/*
 * Base for ownable customization items: each subclass applies itself to an
 * AvatarCustomizeController and reports whether it is applied there, with a single color variant
 * unless NumColorsAvailable is overridden.
 */
using DG.Tweening;
using UnityEngine;

namespace Uno
{
    [System.Serializable]
    public abstract class CustomizeItemEntry : OwnableItem
    {
        public abstract void ApplyToPlayer(AvatarCustomizeController avatar, int colorIndex = 0);
        public abstract bool IsEquippedToPlayer(AvatarCustomizeController avatar, int colorIndex = 0);

#region ColorStuff
        [System.Serializable]
        public class ColorPair
        {
            public Color ColorA;
            public Color ColorB;
        }

        public virtual int NumColorsAvailable()
        {
            return 1;
        }
#endregion
    }
}
