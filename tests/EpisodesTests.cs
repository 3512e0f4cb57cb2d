// Episode sessions: Episode 1 from the Sessions screen's quick play through its cut-scenes, games and results to its
// rewards, then the rules they rest on: the place signal the outro sends and the end of tracking.
using System.Linq;
using Play;
using UnityEngine;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class EpisodesTests : EngineTest
    {
        private static GamePlayer Profile { get { return GameDirector.Instance.player; } }

        private static OwnableItem.eState State(string item) { return OwnableItemManager.Instance.GetItem<OwnableItem>(item).GetStateForPlayer(Profile); }

        /// <summary>A session of Episode 1 started by hand, as quick play starts it.</summary>
        private static EpisodeSession StartEpisode()
        {
            var session = EpisodeSession.Create("Episode01");
            GameDirector.Instance.session = session;
            session.Start();
            return session;
        }

        /// <summary>Moves the session past the intro, Tumbly Towers, Chopper and their results into its outro, the
        /// players' session scores given.</summary>
        private static void ToOutro(EpisodeSession session, params int[] scores)
        {
            for (int step = 0; step < 4; step++) session.Next();
            for (int i = 0; i < scores.Length; i++) session.players[i].sessionScore = scores[i];
            session.Next();
        }

        [Fact]
        public void AnEpisodeSessionWalksItsStepsAndPaysItsRewards()
        {
            Boot();
            Object.FindObjectOfType<SessionsMenu>().QuickPlay();
            EngineLoop.RunFor(1f);
            Assert.Contains("scene: Episode01Intro", Output.ToString());
            EngineLoop.RunFor(9f);
            foreach (var game in new[] { "TargetShooting", "Chopper" })
            {
                Assert.Contains("scene: " + game, Output.ToString());
                EngineLoop.RunFor(1f);
                // Each game ends at once with a three-star score; its results follow.
                SignalManager.Instance.EmitSignal("SetScore", 3000);
                SignalManager.Instance.EmitSignal("GameOver");
                EngineLoop.RunFor(25f);
            }
            Assert.Contains("scene: Episode01Outro", Output.ToString());
            EngineLoop.RunFor(20f);

            // Beating both NPCs pays first place's 100 coins with each game's three stars' 70, both episode trophies, the
            // trophies for a star in two games and for 40 coins.
            string output = Output.ToString();
            Assert.True(output.LastIndexOf("scene: Sessions") > output.IndexOf("scene: Episode01Outro"));
            Assert.Null(EpisodeRewardMaster.Current);
            Boot();
            Assert.Equal(240, Profile.totalEconomy);
            foreach (var trophy in new[] { "Episode01Trophy", "Episode01Stars", "StarPlayer", "GoldHoarder" })
                Assert.Equal(OwnableItem.eState.Owned, State(trophy));
        }

        [Fact]
        public void TheOutroSendsThePlayersPlaceAndOnlyThereDoesAPlacePay()
        {
            Boot();
            var session = StartEpisode();
            SignalManager.Instance.EmitSignal("1stPlaceFSMEvent");
            Assert.Empty(EpisodeRewardMaster.Current.EarnedRewards);

            ToOutro(session, 900, 1600, 800);
            Assert.True(EpisodeSession.IsOutro);
            Assert.Equal(new[] { 1, 0, 2 }, session.playerRank.ConvertAll(r => r.playerIndex));
            var earned = EpisodeRewardMaster.Current.EarnedRewards;
            Assert.Equal(50, Assert.Single(earned.OfType<EconomyReward>()).Amount);
            Assert.Equal("Episode01Trophy", earned.OfType<ItemReward>().Last().Item.CodeName);
        }

        [Fact]
        public void AnEndedEpisodeStopsTrackingSoTheNextOnePaysOnce()
        {
            Boot();
            var first = StartEpisode();
            ToOutro(first, 3000, 100, 100);
            first.Next();
            Assert.Null(first.mode);
            Assert.Null(EpisodeRewardMaster.Current);

            ToOutro(StartEpisode(), 3000, 100, 100);
            SignalManager.Instance.EmitSignal("GiveEpisodeRewards", Profile);
            Assert.Equal(100, Profile.totalEconomy);
        }
    }
}
