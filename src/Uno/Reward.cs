/*
 * Base for rewards. GiveToPlayer runs the subclass's GiveReward only after CanGiveToPlayer passes,
 * and subclasses may make that check stricter. GiveRewardsToPlayer applies a whole array in order.
 */
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Base class for all rewards
    /// </summary>
    public abstract class Reward {

        public enum ePopUpType {
            Default,
            None,
        }

        [SerializeField]
        string _Name;

        [SerializeField]
        ePopUpType _PopUpType;

        public ePopUpType PopUpType {
            get {
                return _PopUpType;
            }
        }

        public static void GiveRewardsToPlayer(GamePlayer i_Player, Reward[] i_Rewards) {
            for (int i = 0; i < i_Rewards.Length; ++i) {
                i_Rewards[i].GiveToPlayer(i_Player, false);
            }
        }

        public virtual bool CanGiveToPlayer(GamePlayer i_Player) {
            return (i_Player != null && i_Player.data != null);
        }

        /// <summary>
        /// A player who fails CanGiveToPlayer is skipped without an error, so a batch can contain
        /// rewards that no longer apply.
        /// </summary>
        public void GiveToPlayer(GamePlayer i_Player, bool i_SingleReward = true) {
            if (!CanGiveToPlayer(i_Player)) return;
            GiveReward(i_Player);
        }

        protected abstract void GiveReward(GamePlayer i_Player);
    }
}
