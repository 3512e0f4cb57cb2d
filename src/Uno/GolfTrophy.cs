/*
 * Tracks the highest hole-in-one streak reported through kUpdateHoleInOneStreak while tracking is
 * on, and at game over adds every configured reward to Master.EarnedRewards if that best streak
 * went above 3.
 */
using UnityEngine;
using OpusNative;
using UnityEngine.Events;

namespace Uno
{
    namespace Golf
    {
        public class GolfTrophy : GameRewardObject
        {
            [SerializeField] ItemReward[] m_earnedGolfReward;

            private int m_holesInOneRow;

            public override void StartTracking()
            {
                GolfSignal.Instance.SubscribeToSignal<int>(GolfSignal.kUpdateHoleInOneStreak, OnUpdateHoleInOneStreak);
                // Reset on each start so a previous game's streak cannot earn the reward.
                m_holesInOneRow = 0;
            }

            public override void StopTracking()
            {
                GolfSignal.Instance.UnsubscribeToSignal<int>(GolfSignal.kUpdateHoleInOneStreak, OnUpdateHoleInOneStreak);
            }

            public override void OnGameOver()
            {
                // A best streak of 4 earns all rewards while 3 earns nothing, the same threshold
                // GolfTargetValue uses for the extra ball.
                if (m_holesInOneRow > 3)
                {
                    for (int i = 0; i < m_earnedGolfReward.Length; ++i)
                    {
                        Master.EarnedRewards.Add(m_earnedGolfReward[i]);
                    }
                }
            }

            private void OnUpdateHoleInOneStreak(int _count)
            {
                //record largest streak
                if (_count > m_holesInOneRow)
                {
                    m_holesInOneRow = _count;
                }
            }
        }
    }
}
