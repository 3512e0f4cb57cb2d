/*
 * At game over, reads the largest explosion from BombExplosionTracker when one exists and, if it
 * reaches m_ZombiesToExplode, adds every configured reward to Master.EarnedRewards.
 */
using UnityEngine;

namespace Uno
{
	public class ChainReactionTrophy : GameRewardObject
	{
        [SerializeField] private int m_ZombiesToExplode;
        [SerializeField] private ItemReward[] m_earnedLaunchReward;

        public int m_HighestExplosion { get; set; }

        public override void OnGameOver()
        {
            // Without a tracker, the previously stored value is compared.
            if (BombExplosionTracker.s_Instance != null)
                m_HighestExplosion = BombExplosionTracker.s_Instance.GetHighestExplosion();
            if (m_HighestExplosion >= m_ZombiesToExplode)
            {
                foreach (var launchReward in m_earnedLaunchReward)
                {
                    Master.EarnedRewards.Add(launchReward);
                }
            }
        }
	}
}
