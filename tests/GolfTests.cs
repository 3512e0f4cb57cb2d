// Golf, built by play/'s Golf scene builder and its three course blocks: aiming and swinging, scoring on holes,
// bad shots, the target strip and the bonus round after the final hole.
using System.Collections.Generic;
using System.Linq;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Uno.Golf;
using Xunit;

namespace Program.Tests
{
    public class GolfTests : EngineTest
    {
        /// <summary>
        /// Each test's own list of GameOver and ExitGame signal names, kept in the order they were
        /// raised; it stays empty until Start subscribes.
        /// </summary>
        private readonly List<string> m_Signals = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for every [Fact], so this runs before each test: clearing
        /// the bus field lets the next GolfSignal.Instance start without earlier listeners, and the
        /// streak starts again at zero.
        /// </summary>
        public GolfTests()
        {
            // The golf signal bus is a process-wide singleton too, and the hole-in-one streak is static.
            typeof(GolfSignal).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            GolfTargetValue.ResetHoleInOne();
        }

        /// <summary>Loads Golf, dismisses the instructions and waits out the countdown: the ball waits on the tee.</summary>
        private void Start()
        {
            // The fixed seed gives every run the same random values, so the slots and texts the
            // tests assert on come out the same each time.
            UnityEngine.Random.InitState(1);
            Scenes.RegisterAll();
            SceneManager.LoadNow("Golf");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(1f);
            // The subscriptions come after the first second, so only signals raised later are
            // recorded; each lambda captures its own s, so each handler adds its own name.
            foreach (var s in new[] { "GameOver", "ExitGame" }) SignalManager.Instance.SubscribeToSignal(s, () => m_Signals.Add(s));
            Pull(0.1f);
            EngineLoop.RunFor(6f);
        }

        /// <summary>
        /// The direction is normalized first, so only force sets the strength: 27 becomes (27, 27,
        /// 27). The 6 seconds let the shot play out before the caller asserts.
        /// </summary>
        private static void Strike(Vector3 direction, float force)
        {
            GolfSignal.Instance.EmitSignal<Vector3, Vector3>("kStrikeBall", direction.normalized, Vector3.one * force);
            EngineLoop.RunFor(6f);
        }

        private static GameObject Ball { get { return GameObject.Find("GolfBall"); } }
        /// <summary>
        /// Parses the ball counter's on-screen text; a non-numeric text throws FormatException.
        /// </summary>
        private static int Balls { get { return int.Parse(GameObject.Find("Balls").GetComponent<TMPro.TMP_Text>().text); } }

        /// <summary>
        /// Single throws unless the named hole has exactly one GolfTargetValue child named "Cup".
        /// </summary>
        private static GolfTargetValue Cup(string hole) { return GameObject.Find(hole).GetComponentsInChildren<GolfTargetValue>().Single(v => v.name == "Cup"); }

        [Fact]
        public void AnAimedSwingLandsOnAStripTargetScoresItsPopupAndMovesTheCourseOn()
        {
            Start();
            // The three course blocks stand 24 apart along z.
            Assert.Equal(new[] { 0f, 24f, 48f }, Scenes.GolfBlocks.Select(b => GameObject.Find(b).transform.position.z));

            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(0.2f);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            Pull(0.1f);
            // A 0.2-second push only brings the ball close, so the last line mentioning a swing
            // must be the refusal.
            Assert.Contains("log: No swing on close ball.", Output.ToString().Split('\n').Last(l => l.Contains("swing")));

            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            // A push of 29/60 s (about 0.483 s) leads to the 0.51 pull percent asserted below.
            EngineLoop.RunFor(29 / 60f);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            EngineLoop.RunFor(1.5f);
            Pull(0.1f);
            EngineLoop.RunFor(5f);

            string output = Output.ToString();
            Assert.Contains("log: pull percent: 0.51", output);
            Assert.Contains("Landed on spawner: Slot 2", output);
            // The doubled backslash matches the newline as it appears in the printed text lines.
            Assert.Contains("text Text: Hole-in-One!\\n100 Pts", output);
            Assert.Equal(100f, ScoreMeter.Instance.score);
            Assert.Equal(5, Balls);
            Assert.True(GameObject.Find("Course").transform.position.z < -9f);
            // With y removed the tee's offset is zero: the tee stays at x = 0 and z = 0 while the
            // course moves back.
            Assert.Equal(Vector3.zero, GameObject.Find("Tee").transform.position - new Vector3(0, GameObject.Find("Tee").transform.position.y, 0));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void BadShotsReturnTheBallToTheTee_BadGroundAndWaterCostAStroke()
        {
            Start();
            var tee = GameObject.Find("BallStart").transform.position;
            // the first shot straight into the water: it has touched nothing but the tee
            Strike(new Vector3(-0.22f, 1.5f, 0.58f), 15.5f);
            Assert.NotNull(GameObject.Find("SplashFx(Clone)"));
            // A fresh game shows 5 balls; the splash costs one.
            Assert.Equal(4, Balls);
            Assert.Contains("text Text: Try again!", Output.ToString());
            Assert.True(Vector3.Distance(tee, Ball.transform.position) < 0.1f);

            Strike(new Vector3(-0.2f, 1.5f, 0.2f), 8f);
            Assert.Equal(3, Balls);
            Assert.True(Vector3.Distance(tee, Ball.transform.position) < 0.1f);

            // Hitting the volcano returns the ball to the tee but costs no ball, so the count
            // stays at 3, with a looser 0.3 distance.
            Strike(new Vector3(0, 0.5f, 0.866f), 27f);
            Assert.Contains("log: hit volcano!", Output.ToString());
            Assert.Equal(3, Balls);
            Assert.True(Vector3.Distance(tee, Ball.transform.position) < 0.3f);
        }

        [Fact]
        public void HoleInOneStreakFromTheFourthGivesAnExtraBallAndAnyOtherLandingEndsIt()
        {
            Start();
            var cup = Cup("Hole A");
            // Four cup scores in a row on the same hole: the messages, and the count rising from 5
            // to 6, come from that streak.
            for (int i = 0; i < 4; i++) cup.ShowScore(Vector3.zero);
            EngineLoop.RunFor(0.5f);
            string output = Output.ToString();
            Assert.Contains("text Text: Three Hole-in-Ones!\\n200 Pts", output);
            Assert.Contains("text Text: HOLE-IN-ONE STREAK\\n200 Pts", output);
            Assert.Contains("text Text: Extra ball!", output);
            Assert.Equal(6, Balls);

            // A Green landing ends the streak before the cup is scored again.
            cup.transform.parent.GetComponentsInChildren<GolfTargetValue>().Single(v => v.name == "Green").ShowScore(Vector3.zero);
            cup.ShowScore(Vector3.zero);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(5, Balls);
            // EndsWith counts only the plain message, so the "Three Hole-in-Ones!" line is not
            // counted.
            Assert.Equal(2, Output.ToString().Split('\n').Count(l => l.EndsWith("text Text: Hole-in-One!\\n200 Pts")));
        }

        [Fact]
        public void TheFinalHoleScoresAndStartsTheBonusRoundWhoseLastHoleEndsTheGame()
        {
            Start();
            Cup("golf_finalHole").ShowScore(Vector3.zero);
            EngineLoop.RunFor(2f);
            // The final hole brings the score to 500 and puts a flag on the first bonus ledge.
            Assert.Equal(500f, ScoreMeter.Instance.score);
            Assert.Contains("log: Make target flag; 0", Output.ToString());
            Assert.NotNull(GameObject.Find("BonusLedge 0").GetComponentInChildren<GolfFlagController>());

            // The four bonus ledges are scored in order, each followed by 1.5 seconds, which is
            // enough to make the next flag.
            for (int i = 0; i < 4; i++)
            {
                Cup("BonusLedge " + i).ShowScore(Vector3.zero);
                EngineLoop.RunFor(1.5f);
            }
            Assert.Contains("text Text: Climb the Volcano\\n+100 Points", Output.ToString());
            Assert.Contains("log: Make target flag; 4", Output.ToString());
            // Scoring every ledge raises no GameOver or ExitGame yet.
            Assert.Equal(new string[0], m_Signals);

            Cup("Crater").ShowScore(Vector3.zero);
            EngineLoop.RunFor(6f);
            // The crater raises GameOver and then ExitGame twice, in that order.
            Assert.Equal(new[] { "GameOver", "ExitGame", "ExitGame" }, m_Signals);
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
        }

        [Fact]
        public void TheBlimpDriftsAroundItsPlaceFromTheFirstFrames()
        {
            // No Start here: no seed and no connected player, only 0.1 seconds of the loaded
            // scene.
            Scenes.RegisterAll();
            SceneManager.LoadNow("Golf");
            EngineLoop.RunFor(0.1f);
            Assert.True(Vector3.Distance(GameObject.Find("Blimp").transform.localPosition, new Vector3(-4, 6, 16)) < 0.5f);
        }

        /// <summary>The final hole scored, then a shot that stops in the second bonus ledge's cup.</summary>
        private void StrikeOntoLedgeOne()
        {
            Start();
            Cup("golf_finalHole").ShowScore(Vector3.zero);
            EngineLoop.RunFor(2f);
            // The strike comes once the bonus round has begun; this vector and force leave the
            // ball in the cup of "BonusLedge 1".
            Strike(new Vector3(-0.03f, 1f, 1f), 24.5f);
        }

        [Fact]
        public void ABonusLedgesCupThatStopsTheBallIsScoredNotTheGreenItCrossed()
        {
            StrikeOntoLedgeOne();
            Assert.Contains("text Text: Doing Good!\\n+200 Points", Output.ToString());
            // The green the ball crossed must not score its "Good Shot!" popup.
            Assert.DoesNotContain("Good Shot!", Output.ToString());
        }

        [Fact]
        public void InTheBonusRoundAShotIntoThePondCostsABallNotTheLedgeScoredBefore()
        {
            StrikeOntoLedgeOne();
            float score = ScoreMeter.Instance.score;
            int balls = Balls;
            // The ball last rested on the ledge's cup, and the pond gives it nothing to rest on.
            Strike(new Vector3(-0.22f, 1.5f, 0.58f), 15.5f);
            Assert.NotNull(GameObject.Find("SplashFx(Clone)"));
            Assert.Equal(score, ScoreMeter.Instance.score);
            Assert.Equal(balls - 1, Balls);
        }

        [Fact]
        public void ALandingOnTheLastSlotClearsTheStripRefillsItAndTheTeeTakesTheLandedTarget()
        {
            Start();
            var slot = GameObject.Find("Slot 4");
            var target = slot.GetComponentInChildren<GolfTargetBase>();
            // Takes the first value child that the target counts as its own, not one nested
            // elsewhere.
            var hit = target.GetComponentsInChildren<GolfTargetValue>().First(v => target.IsThisChildInThisTarget(v.gameObject));
            // Signals a stop on that target directly, with no physics shot, then moves the course
            // 18 forward.
            GolfSignal.Instance.EmitSignal<GameObject>("kBallStopped", hit.gameObject);
            EngineLoop.RunFor(0.5f);
            GolfSignal.Instance.EmitSignal<Vector3>("kMoveCourseToBall", new Vector3(0, 0, 18));
            EngineLoop.RunFor(4f);

            // Compared with == null, as Unity objects are, so a destroyed target counts as gone.
            Assert.True(target == null);
            Assert.All(new[] { "Slot 1", "Slot 2", "Slot 3", "Slot 4" }, s => Assert.True(GameObject.Find(s).GetComponent<GolfSpawnContainer>().IsTargetActive()));
            // The refill leaves exactly four targets, one in each slot.
            Assert.Equal(4, Object.FindObjectsOfType<GolfTargetBase>().Length);
            Assert.DoesNotContain("Exception", Output.ToString());
        }
    }
}
