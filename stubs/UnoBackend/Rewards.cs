// Stand-in for UnoBackend.Rewards (the game's reward backend client): the shared claim constants src
// reads. The economy prefix matches Uno.EconomyReward.kPrefix, which writes the strings it parses.
namespace UnoBackend.Rewards
{
    public static class DailyRewardClaim
    {
        /// <summary>Reward strings starting with this carry a currency amount after it.</summary>
        public const string kEconomyPrefix = "Economy:";
    }
}
