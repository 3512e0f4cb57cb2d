/*
 * Keeps a ring count that StartTracking resets and other code can set through RingTracker. At game
 * over it adds its rewards if the count reached the threshold.
 */
using UnityEngine;

namespace Uno
{
    public class PutARingOnItTrophy : GameRewardObject
    {
        [SerializeField]
        private int m_RingsToPickupForReward;
        [SerializeField]
        private ItemReward[] m_earnedLaunchReward;

        public int RingTracker { get; set; }
        public override void StartTracking()
        {
            RingTracker = 0;
        }

        public override void OnGameOver()
        {
            // Reaching the threshold exactly counts, so 3 rings against a threshold of 3 earns the
            // rewards.
            if(RingTracker >= m_RingsToPickupForReward)
            {
                foreach (ItemReward item in m_earnedLaunchReward)
                {
                    Master.EarnedRewards.Add(item);
                }
            }
        }
    }
}
