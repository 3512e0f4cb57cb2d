/*
 * Grants item rewards once the score has risen by more than m_targetScore since the last penalty.
 * StartTracking subscribes to the score and penalty signals. Each penalty moves the baseline to
 * the current score. The first qualifying score event unsubscribes and adds every reward to
 * Master.EarnedRewards.
 */
using UnityEngine;
using Uno;

namespace Uno
{
    public class NoPenaltyReward : GameRewardObject
    {
        [SerializeField] private ItemReward[] m_rewards;
        [SerializeField] private int m_targetScore;
        private float m_startScore;
        private bool m_tracking;

        public override void StartTracking()
        {
            SignalManager.Instance.SubscribeToSignal<int>("AddToScore", OnScore);
            SignalManager.Instance.SubscribeToSignal("Penalty", OnPenalty);
            // The baseline starts at zero, not at the current score, so points earned before
            // tracking began count until the first penalty.
            m_startScore = 0;
            m_tracking = true;
        }

        public override void StopTracking()
        {
            // The flag makes a second StopTracking call, or a call before StartTracking, do
            // nothing.
            if (m_tracking)
            {
                SignalManager.Instance.UnsubscribeToSignal<int>("AddToScore", OnScore);
                SignalManager.Instance.UnsubscribeToSignal("Penalty", OnPenalty);
                m_tracking = false;
            }
        }

        private void OnPenalty()
        {
            m_startScore = ScoreMeter.Instance.score;
        }

        private void OnScore(int points)
        {
            // The comparison is strict and uses the meter's total, not the points argument; with a
            // target of 100 and a penalty at 250, rewards come only once the score exceeds 350.
            if (ScoreMeter.Instance.score - m_startScore > m_targetScore)
            {
                StopTracking();
                foreach(ItemReward reward in m_rewards)
                {
                    Master.EarnedRewards.Add(reward);
                }
            }
        }
    }
}
