// Sessions, results and rewards: free play from the Sessions screen through the game and its results, the
// multiplayer results, the shop, trophies, the high-score table and the login, through play/'s scene builders.
using System.Collections.Generic;
using Play;
using TiltFive;
using UnityEngine;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test starts from Boot, drives the menu, signals or items, advances the engine loop by
    /// fixed seconds, then checks the logged Output text and the profile's state; a second Boot in
    /// a test checks that the state was saved.
    /// </summary>
    public class SessionsTests : EngineTest
    {
        /// <summary>
        /// Read anew on each use, so after a second Boot these reach whatever the director and
        /// scene hold at that moment.
        /// </summary>
        private static GamePlayer Profile { get { return GameDirector.Instance.player; } }
        private static SessionsMenu Menu { get { return Object.FindObjectOfType<SessionsMenu>(); } }

        /// <summary>
        /// Looks up an item of the given type by its name; every trophy and game check below goes
        /// through it.
        /// </summary>
        private static T Item<T>(string name) where T : OwnableItem { return OwnableItemManager.Instance.GetItem<T>(name); }

        [Fact]
        public void FreePlayOfOneGameShowsResultsPaysItsRewardsSavesAndReturns()
        {
            Boot();
            Menu.FreePlay("TargetShooting");
            EngineLoop.RunFor(2f);
            Click();
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(-0.25f, 0.1f, 0.3f), Quaternion.identity);
            // Fifty-eight clicks 0.8 seconds apart, about 46 seconds of shooting at the wand's
            // pose, must score at least 1000 for the assertions below.
            for (int i = 0; i < 58; i++) { EngineLoop.RunFor(0.8f); Click(); }
            // Leaves time for the game to end, its results to show and the Sessions scene to load
            // again.
            EngineLoop.RunFor(25f);

            string output = Output.ToString();
            Assert.Contains("scene: GameResults", output);
            Assert.Contains("text name: Player", output);
            // The last Sessions scene coming after the results proves the flow returned rather
            // than only starting there.
            Assert.True(output.LastIndexOf("scene: Sessions") > output.IndexOf("scene: GameResults"));
            int stars = Item<GameDefinition>("TargetShooting").GetStarCountForPlayer(Profile);
            int score = GameScoreManager.Instance.scores["TargetShooting"].scores[0].score;
            Assert.True(score >= 1000 && stars >= 1, "score " + score + ", stars " + stars);
            // Coins by star count, indexed by stars: two stars must pay 30, three pay 70.
            int[] coins = { 0, 10, 30, 70 };
            Assert.Equal(coins[stars], Profile.totalEconomy);
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("TumblyTowersTrophy").GetStateForPlayer(Profile));
            // The results reward dialog shows the trophy won.
            Assert.True(output.IndexOf("text Name: Tower Toppler") > output.IndexOf("scene: GameResults"));

            // After this restart, coins, stars, trophy and the top score must all read back
            // unchanged.
            Boot();
            Assert.Equal(coins[stars], Profile.totalEconomy);
            Assert.Equal(stars, Item<GameDefinition>("TargetShooting").GetStarCountForPlayer(Profile));
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("TumblyTowersTrophy").GetStateForPlayer(Profile));
            Assert.Equal(score, GameScoreManager.Instance.scores["TargetShooting"].scores[0].score);
        }

        /// <summary>A free play of the game in which the game's own parts meet its trophy rule, then its end.</summary>
        private static void PlayAndEnd(string game, System.Action meetRule)
        {
            // The game's trophy rule is met two seconds in, and GameOver is signalled two seconds
            // later, so each play is short and ends the same way.
            Menu.FreePlay(game);
            EngineLoop.RunFor(2f);
            meetRule();
            EngineLoop.RunFor(2f);
            SignalManager.Instance.EmitSignal("GameOver");
            EngineLoop.RunFor(16f);
        }

        [Fact]
        public void EachGamesTrophyRuleGrantsItsTrophyWhenAFreePlayMeetsIt()
        {
            Boot();
            // Three holes in one in a row are not yet a streak above three; the fourth is.
            PlayAndEnd("Golf", () => { for (int i = 1; i <= 3; i++) Uno.Golf.GolfSignal.Instance.EmitSignal(Uno.Golf.GolfSignal.kUpdateHoleInOneStreak, i); });
            // After three holes in one the trophy must still be only Available.
            Assert.Equal(OwnableItem.eState.Available, Item<TrophyDefinition>("HoleInOneStreak").GetStateForPlayer(Profile));
            PlayAndEnd("Golf", () => { for (int i = 1; i <= 4; i++) Uno.Golf.GolfSignal.Instance.EmitSignal(Uno.Golf.GolfSignal.kUpdateHoleInOneStreak, i); });
            // Three explosions in one play of CopterCapture are enough for ChainReaction.
            PlayAndEnd("CopterCapture", () => { for (int i = 0; i < 3; i++) BombExplosionTracker.s_Instance.AddExplosion(0); });
            PlayAndEnd("Chopper", () => { for (int i = 0; i < 3; i++) PointsTextController.Instance.Create(100, Vector3.zero); });

            foreach (var trophy in new[] { "HoleInOneStreak", "ChainReaction", "ChopperCombo" })
                Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>(trophy).GetStateForPlayer(Profile));
        }

        [Fact]
        public void TwoPlayerFreePlayTakesTurnsThenShowsTheMultiplayerResults()
        {
            Boot();
            var completed = new List<int>();
            // Collects each value sent with the signal so the test can check it is sent exactly
            // once, carrying 2.
            SignalManager.Instance.SubscribeToSignal<int>("MultiPlayerGameCompleted", n => completed.Add(n));
            Menu.FreePlayTwo("TargetShooting");
            // Each turn's game ends at once; its results follow.
            for (int turn = 0; turn < 2; turn++)
            {
                EngineLoop.RunFor(2f);
                SignalManager.Instance.EmitSignal("GameOver");
                // Fourteen seconds lets each turn's GameResults show and hand over to the next
                // turn or to the multiplayer results.
                EngineLoop.RunFor(14f);
            }

            string output = Output.ToString();
            // Counted literally, one results scene per turn.
            Assert.Equal(2, Occurrences(output, "scene: GameResults"));
            Assert.Contains("text PreviousScore: Previous:", output);
            Assert.Contains("scene: FreePlayResults", output);
            Assert.Equal(new[] { 2 }, completed);
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("PartyGame").GetStateForPlayer(Profile));
            // The multiplayer results' reward pop-up shows it.
            Assert.True(output.IndexOf("text Name: Party Game") > output.IndexOf("scene: FreePlayResults"));
            // The Director's graph logs the player whose turn it is and the game whose results follow.
            foreach (var log in new[] { "log: GameDirector: 0", "log: GameDirector: 1", "log: GameDirector: TargetShooting" })
                Assert.Contains(log, output);
            // Player 1's turn is logged only after the first turn's results.
            Assert.True(output.IndexOf("log: GameDirector: 1") > output.IndexOf("scene: GameResults"));
            // One avatar controller for each of the two players on the multiplayer results.
            Assert.Equal(2, Object.FindObjectsOfType<AvatarCustomizeController>().Length);
            Click();
            EngineLoop.RunFor(4f);
            // A click on the multiplayer results must lead back to Sessions.
            Assert.True(Output.ToString().LastIndexOf("scene: Sessions") > Output.ToString().IndexOf("scene: FreePlayResults"));
        }

        /// <summary>
        /// Regex.Escape makes the searched text match literally; Matches counts occurrences that do
        /// not overlap.
        /// </summary>
        private static int Occurrences(string text, string what) { return System.Text.RegularExpressions.Regex.Matches(text, System.Text.RegularExpressions.Regex.Escape(what)).Count; }

        [Fact]
        public void BuyingAnItemSpendsTheProfilesCoinsOnceAndOwnsItAfterARestart()
        {
            Boot();
            var game = Item<GameDefinition>("StackAttack");
            // Twenty-five coins are too few, so the buy must leave coins and the game's state
            // unchanged.
            Profile.totalEconomy = 25;
            Menu.Buy("StackAttack");
            Assert.Equal(25, Profile.totalEconomy);
            Assert.Equal(OwnableItem.eState.Available, game.GetStateForPlayer(Profile));

            Profile.totalEconomy = 40;
            Menu.Buy("StackAttack");
            Menu.Buy("StackAttack");
            // From 40 coins only one purchase is taken, leaving 10: the second Buy of an owned
            // item spends nothing.
            Assert.Equal(10, Profile.totalEconomy);
            Assert.Equal(1, Profile.data.m_PurchaseCount);
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("FirstPurchase").GetStateForPlayer(Profile));

            // The purchase and the remaining 10 coins must survive the restart.
            Boot();
            Assert.Equal(OwnableItem.eState.Owned, Item<GameDefinition>("StackAttack").GetStateForPlayer(Profile));
            Assert.Equal(10, Profile.totalEconomy);
        }

        [Fact]
        public void ATrophyIsGrantedByItsRuleAndAnItemRewardIsGivenOnlyOnce()
        {
            Boot();
            int changes = 0;
            // Counts every item state change for any player, to show the second gift changes
            // nothing.
            SignalManager.Instance.SubscribeToSignal<GamePlayer, OwnableItem, OwnableItem.eState, OwnableItem.eState>("OwnableItemStateChanged", (p, i, o, n) => changes++);
            var reward = new ItemReward { Item = Item<TrophyDefinition>("TumblyTowersTrophy") };
            Assert.Equal(OwnableItem.eState.Available, Item<TrophyDefinition>("TrophyCollector").GetStateForPlayer(Profile));

            reward.GiveToPlayer(Profile);
            reward.GiveToPlayer(Profile);

            // The first trophy makes the Trophy Collector trophy (TrophyCountRewards) owned as well.
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("TrophyCollector").GetStateForPlayer(Profile));
            // The two changes are the given trophy and Trophy Collector; the repeated GiveToPlayer
            // adds none.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void DressingTheProfilesAvatarWinsTheCustomizeTrophy()
        {
            Boot();
            // Equipping a single hat is enough to make Fashionista owned.
            Profile.data.SetEquippedItem("Hat", "Hat_Crown");
            Assert.Equal(OwnableItem.eState.Owned, Item<TrophyDefinition>("Fashionista").GetStateForPlayer(Profile));
        }

        [Fact]
        public void TheHighScoreTableKeepsTheBestFiveSortedWithTheirPlaces()
        {
            Boot();
            // Seven scores arrive in mixed order; only the best five may stay.
            foreach (int s in new[] { 300, 900, 100, 700, 500, 800, 200 })
                GameScoreManager.Instance.EvaluateGameDataScore("Golf", new ScoreData { score = s });

            // Rebooting proves the table is read back from saved data.
            Boot();
            var table = GameScoreManager.Instance.scores["Golf"].scores;
            // Sorted from high to low, 200 and 100 dropped; positions are 0 to 4 in the same
            // order.
            Assert.Equal(new[] { 900, 800, 700, 500, 300 }, table.ConvertAll(d => d.score));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, table.ConvertAll(d => d.position));
        }

        [Fact]
        public void LoginReadsTheSavedDailyStreakAndADebugOverrideWinsOnlyAboveZero()
        {
            Boot();
            Assert.True(MainMenuUI.IsNewLogin);
            var events = GameDirector.Instance.GetComponent<UnoEventManager>();
            Profile.data.m_ConsecutiveLoginDays = 4;
            Profile.data.m_DailyLoginCount = 9;
            // Build.Get and Build.Set reach the debug options by their field names.
            var options = Build.Get(events, "m_UnoDebugOptions");
            // A forced streak of 0 must not override, so the saved streak of 4 is kept.
            Build.Set(options, "m_ForceDailyLoginStreak", 0);
            // A forced count of 12 is above zero and wins over the saved 9.
            Build.Set(options, "m_ForceDailyLoginCount", 12);

            events.OnPlayerLogin(Profile);

            Assert.Equal(4, events.DailyLoginStreak);
            Assert.Equal(12, events.DailyLoginCount);
        }

        [Fact]
        public void ALoginAfterAMissedDayStartsTheStreakAgainAndCountsIt()
        {
            Boot();
            // A last login two days ago means a whole day was missed.
            Profile.data.m_LastLoginDate = System.DateTime.UtcNow.AddDays(-2).ToBinary();
            Profile.data.m_ConsecutiveLoginDays = 5;
            // Saving makes the second Boot read this date and streak.
            PlayerManager.Instance.Save();

            Boot();
            Assert.True(MainMenuUI.IsNewDailyLogin);
            Assert.Equal(0, DailyRewardUI.StreakCount);
            // The streak of 5 restarts at 1, while DailyRewardUI's streak count reads 0.
            Assert.Equal(1, Profile.data.m_ConsecutiveLoginDays);
            // The daily login count keeps counting across the two boots and reaches 2.
            Assert.Equal(2, Profile.data.m_DailyLoginCount);
        }
    }
}
