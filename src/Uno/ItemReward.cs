/*
 * A reward that moves one item from a required state to a target state for a player, optionally
 * marking it as new.
 */
using UnityEngine;
using System;

namespace Uno {
    /// <summary>
    /// Reward definition for a single item.
    /// </summary>
    [Serializable]
    public class ItemReward : Reward {

        [SerializeField]
        OwnableItem.eState m_ValidState = OwnableItem.eState.Available;

        [SerializeField]
        OwnableItem.eState m_TargetState;

        [SerializeField]
        bool m_SetIsNewFlag = true;

        [SerializeField]
        OwnableItem m_Item;

        public OwnableItem Item {
            get {
                return m_Item;
            }
            set {
                m_Item = value;
            }
        }

        /// <summary>
        /// Besides the base player checks, this needs an assigned item whose current state for the
        /// player equals m_ValidState (Available by default). The null check comes first, so m_Item
        /// is never dereferenced when unset.
        /// </summary>
        public override bool CanGiveToPlayer(GamePlayer i_Player) {
            return (m_Item != null && base.CanGiveToPlayer(i_Player) && m_ValidState == m_Item.GetStateForPlayer(i_Player));
        }

        protected override void GiveReward(GamePlayer i_Player) {
            m_Item.TrackNew = m_SetIsNewFlag;

            if (PopUpType == ePopUpType.Default) {
                RewardPopUpUI.ShowPopUp(i_Player, m_Item.CodeName);
            }

            m_Item.SetStateForPlayer(i_Player, m_TargetState);
        }
    }
}
