// SpaceFling, built by play/'s scene builder: the figure is flung from planet to planet through rings, meteors
// and astronauts. Times follow the scene: the launch from planet 1 at 6 s reaches the ring at 7.9 s, the
// astronaut at 8.4 s, the meteor at 9 s and planet 2 at 9.8 s; each next launch comes 3 s after a landing.
using System.Collections.Generic;
using System.Linq;
using Play;
using SpaceFling;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class SpaceFlingTests : EngineTest
    {
        /// <summary>
        /// Names of the watched signals, in the order they were emitted.
        /// </summary>
        private readonly List<string> m_Signals = new List<string>();

        private void Load(params string[] watched)
        {
            Scenes.RegisterAll();
            Start.Boot();
            SceneManager.LoadNow("SpaceFling");
            foreach (var s in watched) SignalManager.Instance.SubscribeToSignal(s, () => m_Signals.Add(s));
            Host.Connect(PlayerIndex.One);
            RunUntil(1f);
            Pull(1 / 60f);   // a click: a longer pull would already count as a held (spin) trigger
        }

        /// <summary>Each part is printed, in this order.</summary>
        private void AssertPrinted(params string[] parts)
        {
            var text = Output.ToString();
            int at = 0;
            foreach (var p in parts)
            {
                at = text.IndexOf(p, at, System.StringComparison.Ordinal);
                Assert.True(at >= 0, "not printed (in order): " + p);
                at += p.Length;
            }
        }

        /// <summary>
        /// Counts the output lines that contain the text, not scene objects as EngineTest's Count
        /// does.
        /// </summary>
        private int Count(string part) { return Output.ToString().Split('\n').Count(l => l.Contains(part)); }

        [Fact]
        public void TheFigureIsFlungPlanetToPlanetThroughRingsAndMeteorsScoringEachLandingUntilTheGameEndsAndReplays()
        {
            Load("StartGame", "HelpStart01", "HelpStart02", "GameOver", "ExitGame");
            // A one-second hold from 8.3 s is a spin that is still going when the figure reaches
            // the meteor at 9 s.
            RunUntil(8.3f);
            Pull(1f);
            // The stick is held right from 13.9 to 15.9 s, on the second flight, launched 3 s
            // after the 9.8 s landing.
            RunUntil(13.9f);
            Host.SetStick(PlayerIndex.One, new Vector2(1, 0));
            RunUntil(15.9f);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            RunUntil(31f);

            // The full sequence across three flights: the spun first flight's ring, astronaut,
            // meteor smash and landing; the second flight's bad landing; and the third flight's
            // lost astronaut, failed meteor and final landing before the prompt.
            AssertPrinted("sound: OutToLaunch_Commentary_Launch", "text PointsText(Clone): 25", "sound: SE_PickupPushPop",
                "sound: SE_MeteorExplodeSuccess", "sound: SE_Landing", "text PointsText(Clone): 95", "text Planets: 2",
                "sound: OutToLaunch_Commentary_Launch", "text PointsText(Clone): 25", "sound: OutToLaunch_Commentary_BadLanding",
                "text PointsText(Clone): 25", "sound: OutToLaunch_Commentary_Launch", "sound: SE_LosePushPop", "sound: SE_MeteorExplodeFail",
                "sound: SE_Landing", "text PointsText(Clone): 100", "text Planets: 0", "text Prompt: 1: play again");
            Assert.Equal(350f, ScoreMeter.Instance.score);
            // The player spun, so only the first help prompt fires, and GameOver is followed by
            // ExitGame.
            Assert.Equal(new[] { "StartGame", "HelpStart01", "GameOver", "ExitGame" }, m_Signals);

            // Button One at the prompt replays. After 4 s a pull launches again, so four launch
            // commentaries have been printed in all.
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, true);
            EngineLoop.RunFor(0.2f);
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, false);
            EngineLoop.RunFor(4f);
            Pull(0.2f);
            EngineLoop.RunFor(6f);
            Assert.Equal(4, Count("sound: OutToLaunch_Commentary_Launch"));
        }

        [Fact]
        public void ASpunSmashThroughAMeteorScoresAndCountsForTheRingTrophyJudgedAtGameOver()
        {
            // A free play from Sessions tracks the game's rewards, as the session does.
            Boot();
            Object.FindObjectOfType<SessionsMenu>().FreePlay("SpaceFling");
            EngineLoop.RunFor(0.1f);
            // Free play loads the game after Sessions, so the times are taken relative to this
            // start, not to the clock's zero.
            float start = Time.time;
            RunUntil(start + 1f);
            Pull(1 / 60f);
            RunUntil(start + 8.3f);
            Pull(1f);

            Assert.Equal(1, Count("sound: SE_MeteorExplodeSuccess"));
            // The spun smash through the meteor is worth 75 and counts toward RingsPickedUp.
            AssertPrinted("text PointsText(Clone): 75");
            Assert.Equal(1, global::SpaceFling.GameManager.s_Instance.RingsPickedUp);
            SignalManager.Instance.EmitSignal("GameOver");
            // The reward is judged only when GameOver is emitted. One ring earns exactly one
            // reward.
            Assert.Single(GameRewardMaster.Current.EarnedRewards);
        }

        [Fact]
        public void AnUnspunHitByAMeteorCostsControlForTwoSecondsAndNoTrophyRing()
        {
            Load();
            var pop = Object.FindObjectOfType<PopController>();
            RunUntil(9.1f);

            Assert.Equal(1, Count("sound: SE_MeteorExplodeFail"));
            AssertPrinted("text PointsText(Clone): -25");
            // Just after the unspun hit at 9 s the figure cannot fly. Two seconds later, at 11.1
            // s, it can again.
            Assert.False((bool)Build.Get(pop, "m_CanFly"));
            Assert.Equal(0, global::SpaceFling.GameManager.s_Instance.RingsPickedUp);
            RunUntil(11.1f);
            Assert.True((bool)Build.Get(pop, "m_CanFly"));
        }

        [Fact]
        public void AnAstronautTouchedTrailsTheFigureParksOnTheNextPlanetAndALaterOneIsKnockedLooseByAMeteor()
        {
            Load();
            RunUntil(8.8f);
            var astronaut = Object.FindObjectOfType<FloatingPushPopController>();
            var ball = GameObject.FindWithTag("Ball");
            // Touching the astronaut at 8.4 s makes it follow the ball, which is the figure, at 3
            // to 6 m.
            Assert.Same(ball, Build.Get(astronaut, "m_WhomToTrail"));
            Assert.InRange(Vector3.Distance(astronaut.transform.position, ball.transform.position), 3f, 6f);

            RunUntil(12f);
            // After the landing on planet 2 the astronaut stops trailing and parks 10 to 11 m from
            // that planet's centre, scored as a 50 landing.
            Assert.Null(Build.Get(astronaut, "m_WhomToTrail"));
            Assert.Equal("Planet 2", astronaut.CurrentPlanet.name);
            Assert.InRange(Vector3.Distance(astronaut.transform.position, astronaut.CurrentPlanet.transform.position), 10f, 11f);
            AssertPrinted("sound: SE_Landing", "text PointsText(Clone): 50");

            RunUntil(23f);
            // By 23 s a second astronaut has been picked up, and one has been lost, so none is
            // trailing anymore.
            Assert.Equal(2, Count("sound: SE_PickupPushPop"));
            Assert.Equal(1, Count("sound: SE_LosePushPop"));
            Assert.All(Object.FindObjectsOfType<FloatingPushPopController>(), a => Assert.Null(Build.Get(a, "m_WhomToTrail")));
        }

        [Fact]
        public void ARingShowsOnlyOnceTheRadarReachesItAndTheSecondHopsGateMaySendAComet()
        {
            // The comet comes from a random draw, so the seed is fixed right before loading.
            UnityEngine.Random.InitState(1);
            Load();
            RunUntil(6f);
            var ring = GameObject.Find("Ring").GetComponent<Renderer>();
            // At 6 s the ring is hidden. By 7.8 s the radar has reached it and it is drawn.
            Assert.False(ring.enabled);
            RunUntil(7.8f);
            Assert.True(ring.enabled);

            RunUntil(15f);
            var comet = GameObject.Find("Comet(Clone)").transform;
            float x = comet.position.x;
            RunUntil(16f);
            // In one second the comet moves 25 units along x, within one decimal.
            Assert.Equal(x + 25f, comet.position.x, 1);
        }

        [Fact]
        public void ARingBobsDownAndBackUpAboutWhereItIsPlaced()
        {
            Load();
            RunUntil(7f);
            var ring = GameObject.Find("Ring").transform;
            float low = ring.position.y;
            // At 7 s the ring is at its low point, 29.4 to 29.5 high. By 7.9 s it has risen more
            // than 0.2.
            Assert.InRange(low, 29.4f, 29.5f);
            RunUntil(7.9f);
            Assert.True(ring.position.y > low + 0.2f);
        }

        [Fact]
        public void WithoutAStickMoveOrASpinTheHelpPromptsComeTenAndFifteenSecondsIn()
        {
            Load("HelpStart01", "HelpStart02");
            // With no stick move or spin, there is no prompt before 10 s, and both have come by 16
            // s.
            RunUntil(9.9f);
            Assert.Empty(m_Signals);
            RunUntil(16f);
            Assert.Equal(new[] { "HelpStart01", "HelpStart02" }, m_Signals);
        }
    }
}
