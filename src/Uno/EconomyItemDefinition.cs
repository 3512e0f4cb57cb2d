using UnityEngine;
using TiltFive;

namespace Uno
{
    [CreateAssetMenu(fileName = "EconomyItem_", menuName = "Manifests/EconomyItemDefinition", order = 301)]
    public class EconomyItemDefinition : OwnableItem
    {
        [SerializeField] private EconomyReward m_EconomyReward = null;

        /// <summary>
        /// A reward is given only when an owned item becomes NOT_OWNED, and before the base state
        /// is changed, so GetStateForPlayer still returns the old state when it is checked.
        /// </summary>
        public override void SetStateForPlayer(GamePlayer i_Player, eState i_State)
        {
            if (GetStateForPlayer(i_Player) != eState.NOT_OWNED && i_State == eState.NOT_OWNED)
            {
                m_EconomyReward.GiveToPlayer(i_Player, true);
            }
            base.SetStateForPlayer(i_Player, i_State);
        }
    }
}
