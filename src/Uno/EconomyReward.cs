/*
 * A reward that adds a fixed amount to a player's saved economy. It shows a pop-up first unless
 * the reward's pop-up type is None.
 */
using UnityEngine;
using System;

namespace Uno {
    /// <summary>
    /// Reward definition for human economy
    /// </summary>
    [Serializable]
    public class EconomyReward : Reward {

        public const string kPrefix = "Economy:";

        [SerializeField]
        int _Amount;

        public int Amount {
            get {
                return _Amount;
            }
            set {
                _Amount = value;
            }
        }

        protected override void GiveReward(GamePlayer i_Player) {
            if(PopUpType == ePopUpType.Default) {
                RewardPopUpUI.ShowPopUp(i_Player, (kPrefix + _Amount.ToString()));
            }
            // This goes through the totalEconomy setter, so the economy-change signal fires with
            // the new total.
            i_Player.totalEconomy += _Amount;
        }
    }
}
