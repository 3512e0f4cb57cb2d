using UnityEngine;
using TiltFive;

namespace Uno
{
    [CreateAssetMenu(fileName = "EconomyItem_", menuName = "Manifests/EconomyItemDefinition", order = 301)]
    public class EconomyItemDefinition : OwnableItem
    {
        [SerializeField] private EconomyReward m_EconomyReward = null;

        /// <summary>
        /// A reward is given only when an item becomes Owned, and before the base state
        /// is changed, so GetStateForPlayer still returns the old state when it is checked.
        /// </summary>
        public override void SetStateForPlayer(GamePlayer i_Player, eState i_State)
        {
            if (GetStateForPlayer(i_Player) != eState.Owned && i_State == eState.Owned)
            {
                m_EconomyReward.GiveToPlayer(i_Player, true);
            }
            base.SetStateForPlayer(i_Player, i_State);
        }
    }
}
