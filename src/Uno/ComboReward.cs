/*
 * While tracking, listens for "Combo" signals and adds its item rewards once, the first time a
 * combo reaches the target.
 */
using UnityEngine;

namespace Uno
{
    public class ComboReward : GameRewardObject
    {
        [SerializeField]
        private ItemReward[] m_rewards;
        [SerializeField]
        private int m_targetCombo;
        private bool m_tracking;
        private bool m_reachedTarget;
        private bool m_added;

        public override void StartTracking()
        {
            SignalManager.Instance.SubscribeToSignal<int>("Combo", OnCombo);
        }

        public override void StopTracking()
        {
            SignalManager.Instance.UnsubscribeToSignal<int>("Combo", OnCombo);
        }

        private void OnCombo(int combo)
        {
            // Ignored once rewards were added or while the combo is below target. With a target of
            // 5, a combo of 5 passes.
            if (m_added || combo < m_targetCombo)
            {
                return;
            }

            // tallies up rewards
            foreach (ItemReward item in m_rewards)
            {
                // The flag is set inside the loop, so an empty reward array never sets it.
                m_added = true;
                Master.EarnedRewards.Add(item);
            }
        }
    }
}
