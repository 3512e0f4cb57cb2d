/*
 * Grants a fixed set of item rewards at game over once a static trophy count reaches a threshold.
 */
namespace Uno.TheDrop
{

    public class Trophy_Tracker : GameRewardObject
    {
        public int TrophyRequirment;
        public ItemReward[] Rewards;
        /// <summary>
        /// Static, so it is shared by every tracker and reset by whichever one starts tracking.
        /// </summary>
        public static int TrophyCount
        {
            get;
            set;
        }

        public override void StartTracking()
        {
            TrophyCount = 0;
        }

        /// <summary>
        /// If reached count, give the Rewards.
        /// </summary>
        public override void OnGameOver()
        {
            // For example, a requirement of 3 is met at 3 or more, and a requirement of 0 always
            // grants.
            if (TrophyCount >= TrophyRequirment)
            {
                foreach (ItemReward itemReward in this.Rewards)
                {
                    Master.EarnedRewards.Add(itemReward);
                }
            }
        }
    }
}
