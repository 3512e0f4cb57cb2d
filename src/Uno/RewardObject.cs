using UnityEngine;

namespace Uno {
    /// <summary>
    /// Acts as a base class for holding GlobalRewardDefinitions which are
    /// populated at initialization
    /// </summary>
    public abstract class RewardObject : MonoBehaviour {

        /// <summary>
        /// Default does nothing; subclasses override to set up their rewards.
        /// </summary>
        public virtual void InitializeRewards() {
        }
    }
}
