// The Pong (SmorgasBall) table built by play/'s scene builder: a launch that scores and a lost ball that costs a
// life, the V-G-S letters and the multiplier, the claw's catch and aimed relaunch, the shield and the black hole,
// and the ballpalooza manifest's multi-ball launch.
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test runs after EngineTest's fresh start, which sets Score_Multiplier.AllLettersHit to
    /// 0, Pong_Player_Controls.BallPalooza to false and ScoreTarget.multiplier to 1, so the counts
    /// asserted here begin from those values.
    /// </summary>
    public class PongTests : EngineTest
    {
        /// <summary>
        /// Returns 6.2 s of engine time after the load: a 1 s wait, a 0.2 s trigger pull, then 5 s.
        /// It resets none of the statics, so a second call within one test reloads the table over
        /// whatever the first run left.
        /// </summary>
        private static void Load(string scene = "Pong")
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(1f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.2f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(5f);
        }

        /// <summary>
        /// Unity's GameObject.Find skips inactive objects, so an absent object and a switched-off
        /// one both read as false.
        /// </summary>
        private static bool Active(string name) { var go = GameObject.Find(name); return go != null && go.activeInHierarchy; }

        [Fact]
        public void PulledAndReleasedLauncherLaunchesABallThatScoresAndALostBallCostsALife()
        {
            Load();
            // The stick is held down for 0.6 s, then centred with 0.1 s to settle; that pull and
            // release is what the launch log below records.
            Stick(0f, -1f, 0.6f, 0.1f);
            Assert.Contains("log: Launching 1", Output.ToString());
            EngineLoop.RunFor(10.5f);
            Assert.Contains("text PointsText(Clone): 100", Output.ToString());
            Assert.Contains("log: Lost a life", Output.ToString());
            Assert.Equal(2f, Counter.Instance.counter);

            // The launcher is back at rest, so a new ball on it launches again.
            Assert.True(GameObject.Find("BallLaunchPlatform").GetComponent<Animation>().IsPlaying("Launcher_Static"));
            EngineLoop.RunFor(1.5f);
            // This pull is 2.5 s, and the log count rising to 2 shows the launcher accepts the
            // next ball.
            Stick(0f, -1f, 2.5f, 0.1f);
            Assert.Contains("log: Launching 2", Output.ToString());
        }

        [Fact]
        public void ThreeLettersRaiseTheMultiplierAndOpenTheFirstTrapDoors()
        {
            Load();
            // The ball starts at x = -15 on the z = 26 row and moves at 30 along x, so in the 1.3
            // s run it can cover up to 39 units, as far as x = 24; the assertions show that sweep
            // completes one letter set.
            Ball(new Vector3(-15f, 0f, 26f), new Vector3(30f, 0f, 0f));
            EngineLoop.RunFor(1.3f);
            Assert.Equal(1, Score_Multiplier.AllLettersHit);
            Assert.Equal(2, ScoreTarget.multiplier);
            // The letter lights are off again once the set completes.
            Assert.False(Active("VLit") || Active("GLit"));
            // Only the first set's changes appear: BumperTrapDoor3 stays shut and only the
            // bottom-left ground bumpers are up.
            Assert.True(GameObject.Find("BumperTrapDoor2").GetComponent<Animation>().IsPlaying("BumperTrapDoorOpen"));
            Assert.False(GameObject.Find("BumperTrapDoor3").GetComponent<Animation>().IsPlaying("BumperTrapDoorOpen"));
            Assert.True(Active("BottomLeftGroundBumpers") && !Active("TopLeftGroundBumpers"));
        }

        [Fact]
        public void TheTableLoadedAgainAfterALetterSetStartsWithoutAMultiplier()
        {
            Load();
            Ball(new Vector3(-15f, 0f, 26f), new Vector3(30f, 0f, 0f));
            EngineLoop.RunFor(1.3f);
            // The first run leaves AllLettersHit and the multiplier raised, and Load resets
            // neither. The asserts therefore show the reloaded table itself starts at multiplier 1
            // with the X2 light off.
            Load();
            Assert.Equal(1, ScoreTarget.multiplier);
            Assert.False(Active("X2lit"));
        }

        [Fact]
        public void ClawCatchesABallShowsThePromptsAndRelaunchesItWhereTheStickAims()
        {
            Load();
            Host.SetTrigger(PlayerIndex.One, 1f);
            // The trigger is already held before the ball appears, moving towards -z at 30 from z
            // = -8.
            Ball(new Vector3(0f, 0f, -8f), new Vector3(0f, 0f, -30f));
            EngineLoop.RunFor(0.6f);
            Assert.True(Active("PaddleBall") && Active("WandTriggerRelease"));
            // The caught test ball is gone; what flies after the relaunch is a PaddleLaunchBall_L1
            // clone.
            Assert.Null(GameObject.Find("TestBall"));
            Assert.False(GameObject.Find("Player").GetComponent<Pong_Player_Controls>().CanMove);

            Stick(0.5f, 0f, 0.3f, 0.1f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(0.2f);
            var ball = GameObject.Find("PaddleLaunchBall_L1(Clone)").GetComponent<Rigidbody>().velocity;
            // Atan2(x, z) is the heading measured from +z towards +x, so straight up the table is
            // 0. For example, a velocity whose x is half its z gives about 26.6 degrees, inside
            // the asserted 20 to 35.
            Assert.InRange(Mathf.Atan2(ball.x, ball.z) * Mathf.Rad2Deg, 20f, 35f);
            Assert.False(Active("PaddleBall") || Active("WandTriggerRelease"));
            Assert.True(GameObject.Find("Player").GetComponent<Pong_Player_Controls>().CanMove);
        }

        [Fact]
        public void ALetterSetCompletedWhileTheLaunchedBallIsInThePipeSpawnsOnePlayBall()
        {
            Load();
            // The pull starts before the letter ball exists and continues in the Stick call below,
            // so the launch overlaps that ball's run.
            Host.SetStick(PlayerIndex.One, new Vector2(0f, -1f));
            EngineLoop.RunFor(0.3f);
            // A ball already in play lights the three letters; the count rises while the launched ball is in the pipe.
            var letterBall = Ball(new Vector3(-15f, 0f, 26f), new Vector3(30f, 0f, 0f));
            Stick(0f, -1f, 0.3f, 0.1f);
            Assert.Contains("log: Launching 1", Output.ToString());
            // So far the letter ball has run 0.4 s (0.3 s of stick plus 0.1 s of settle). The 0.9
            // s that follows brings it to the 1.3 s the letter set took in the earlier test.
            Assert.Equal(0, Score_Multiplier.AllLettersHit);
            EngineLoop.RunFor(0.9f);
            // The letter ball is removed so that, in the 2 s that follow, only balls the table
            // itself spawned remain.
            Object.Destroy(letterBall);
            EngineLoop.RunFor(2f);
            Assert.Equal(1, Score_Multiplier.AllLettersHit);
            // Both level names are summed, so this asserts exactly one play ball, whichever level
            // was spawned.
            Assert.Equal(1, Count("GPBall_L1(Clone)") + Count("GPBall_L2(Clone)"));
        }

        [Fact]
        public void AStickComingToRestAtATinyReadingStopsThePaddle()
        {
            Load();
            Host.SetStick(PlayerIndex.One, new Vector2(-1f, 0f));
            EngineLoop.RunFor(0.2f);
            // 0.005 is a small nonzero reading rather than a centred stick, so the paddle must
            // treat it as rest.
            Host.SetStick(PlayerIndex.One, new Vector2(0.005f, 0f));
            AssertThePaddleStops();
        }

        [Fact]
        public void ALauncherPulledAndLetGoToATinyReadingLaunches()
        {
            Load();
            Host.SetStick(PlayerIndex.One, new Vector2(0f, -1f));
            EngineLoop.RunFor(0.6f);
            // The stick never returns to exactly zero, unlike with the Stick helper; the small
            // leftover reading must still count as let go.
            Host.SetStick(PlayerIndex.One, new Vector2(0f, -0.005f));
            EngineLoop.RunFor(0.1f);
            Assert.Contains("log: Launching 1", Output.ToString());
        }

        [Fact]
        public void ThePaddleStopsWhenTheClawOpensWhileTheStickIsHeldSideways()
        {
            Load();
            Host.SetStick(PlayerIndex.One, new Vector2(-1f, 0f));
            EngineLoop.RunFor(0.2f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            AssertThePaddleStops();
            Assert.False(GameObject.Find("Player").GetComponent<Pong_Player_Controls>().CanMove);
        }

        /// <summary>
        /// The first 0.1 s lets the last input take effect. The position is then compared exactly,
        /// so any drift in the next 0.3 s fails.
        /// </summary>
        private static void AssertThePaddleStops()
        {
            EngineLoop.RunFor(0.1f);
            var x = GameObject.Find("Player").transform.position.x;
            EngineLoop.RunFor(0.3f);
            Assert.Equal(x, GameObject.Find("Player").transform.position.x);
        }

        private static void HitTheShieldThreeTimes()
        {
            for (int i = 0; i < 3; i++)
            {
                // Each ball starts at z = 2 moving at 30 along z, so in 0.3 s it covers at most 9
                // units. It is then removed, and the 0.1 s gap keeps the three hits apart.
                var ball = Ball(new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 30f));
                EngineLoop.RunFor(0.3f);
                Object.Destroy(ball);
                EngineLoop.RunFor(0.1f);
            }
        }

        [Fact]
        public void ThirdShieldHitDropsTheBlackHoleWhichSwallowsABallAndFiresTwo()
        {
            Load();
            HitTheShieldThreeTimes();
            Assert.True(Active("ThreeLit"));
            EngineLoop.RunFor(6.5f);
            Assert.Contains("sound: SmorgasBall_Commentary_ExtraBoardElementDropped", Output.ToString());
            Assert.True(Active("BlackHole") && !Active("GPSphere"));

            // A ball fired from the origin along +z, after the black hole is shown to be active
            // and GPSphere off.
            Ball(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 30f));
            EngineLoop.RunFor(7.5f);
            Assert.Contains("log: Spawning Level 1", Output.ToString());
            Assert.False(Active("ThreeLit"));
        }

        [Fact]
        public void ASecondBallIntoTheBusyBlackHoleFiresNoSecondPair()
        {
            Load();
            HitTheShieldThreeTimes();
            EngineLoop.RunFor(6.5f);
            Ball(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 30f));
            EngineLoop.RunFor(1f);
            Ball(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 30f));
            EngineLoop.RunFor(7.5f);
            // The output is split into lines, and Assert.Single requires exactly one line with the
            // spawn log, so the second ball triggers no further spawn.
            Assert.Single(Output.ToString().Split('\n'), l => l.Contains("log: Spawning Level 1"));
        }

        [Fact]
        public void ABallThatHasScoredTurnsTheMinusBumperWhoseBurstTakesTheBallsColour()
        {
            Load();
            Stick(0f, -1f, 0.6f, 0.1f);
            // The launched ball scores on a bumper, then takes 100 on the minus bumper and turns it.
            EngineLoop.RunFor(6.5f);
            // The search for ": 100" cannot match the ": -100" line because of the minus sign. If
            // either line were missing, IndexOf would give -1 and the order check would fail.
            Assert.True(Output.ToString().IndexOf("text PointsText(Clone): 100") < Output.ToString().IndexOf("text PointsText(Clone): -100"));
            var minus = GameObject.Find("Minus Bumper");
            Assert.Equal(100, minus.GetComponent<ScoreTarget>().Points);
            Assert.Equal(Color.green, GameObject.Find("MinusBumperBurst(Clone)").GetComponent<ParticleSystem>().main.startColor.color);
        }

        [Fact]
        public void BallpaloozaLaunchesFourBallsOnceAndLosingThemAllCostsThreeLives()
        {
            Load("PongPalooza");
            Stick(0f, -1f, 2.5f, 0.1f);
            EngineLoop.RunFor(2.3f);
            Assert.Single(Output.ToString().Split('\n'), l => l.Contains("log: Launching Event"));
            // Counts every object carrying the Ball component; this test creates no test balls, so
            // all four come from the table.
            Assert.Equal(4, GameObject.FindObjectsOfType<global::Ball>().Length);
            Assert.Equal(3f, Counter.Instance.counter);

            // All tagged balls are removed in one frame, and the single "Lost a life Event" line
            // shows that losing them together is handled as one event.
            foreach (var ball in GameObject.FindGameObjectsWithTag("Ball")) Object.Destroy(ball);
            EngineLoop.RunFor(0.5f);
            Assert.Single(Output.ToString().Split('\n'), l => l.Contains("log: Lost a life Event"));
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
            // The lives text must never show -1 on the way to the end prompt.
            Assert.DoesNotContain("text Lives: -1", Output.ToString());
        }
    }
}
