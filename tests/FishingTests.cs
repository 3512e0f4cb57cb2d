// Fishing, built by play/'s Fishing scene builder: steering the lure, casting and reeling in, fish biting, the hand
// of caught fish scored in groups of three, carp, the 15-fish cap, a bad cast, tubers for bonus time, the help and
// the fishing trophy, Karl's celebration text.
using System.Linq;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;
using Color = Uno.FishController.eFishColor;

namespace Program.Tests
{
    /// <summary>
    /// Plays Fishing through player one's stick and clicks, and checks hook states, hand slots, the
    /// score meter, the countdown counter and the output log.
    /// </summary>
    public class FishingTests : EngineTest
    {
        public FishingTests()
        {
            // The fish signal bus is a process-wide singleton, and the hook's catch count is static.
            typeof(FishSignal).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // Each fact starts with no fish counted, since xUnit runs this constructor before
            // every test.
            HookController.FishCaughtCount = 0;
        }

        /// <summary>Loads Fishing, pulls the trigger on the instructions and waits out the countdown.</summary>
        private static void Start()
        {
            // Seeding the engine's random keeps the fish spawns the same on every run.
            Random.InitState(1);
            Scenes.RegisterAll();
            SceneManager.LoadNow("Fishing");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(1f);
            Click();
            EngineLoop.RunFor(6f);
        }

        /// <summary>
        /// The hook is read through its static instance each time, so each use sees the hook of the
        /// scene that is loaded now.
        /// </summary>
        private static HookController Hook { get { return HookController.instance; } }

        private static FishController[] Swimming()
        {
            // Reads the private state field through Build.Get, so only fish that are still
            // swimming are returned, not hooked or caught ones.
            return Object.FindObjectsOfType<FishController>()
                .Where(f => (FishController.eFishState)Build.Get(f, "m_fishState") == FishController.eFishState.kSwimming).ToArray();
        }

        /// <summary>Swims a fish of each colour into the hook's catcher, one after another.</summary>
        private static void Bite(params Color[] colors)
        {
            foreach (var c in colors)
            {
                // A fish that has bitten is no longer swimming, so First picks a fresh fish each
                // pass. The 0.05 s run lets each bite register before the next fish is moved.
                var fish = Swimming().First();
                fish.FishColor = c;
                fish.transform.position = Hook.transform.position;
                EngineLoop.RunFor(0.05f);
            }
        }

        [Fact]
        public void SteerCastAFishBitesReelInAndTheHandScoresItsGroup()
        {
            Start();
            Assert.Equal(FishStateManager.eFishStates.kStateGame, FishStateManager.instance.GameState);
            Stick(0.5f, 0f, 0.5f, 0.5f);
            // After half a second of stick to the right, the lure must sit past x 0.2 with the
            // hook on it.
            float x = LureCursorController.LureTransform.position.x;
            Assert.True(x > 0.2f);
            Assert.True(Vector3.Distance(LureCursorController.LureTransform.position, Hook.transform.position) < 0.001f);

            Click();
            EngineLoop.RunFor(1f);
            Assert.Equal(HookController.eHookState.kInWater, Hook.HookState);
            Assert.Contains("sound: SE_Splash01", Output.ToString());
            // The stick drags the hook in the water as well.
            Stick(1f, 0f, 0.5f, 0.5f);
            Assert.True(Hook.transform.position.x > x + 0.05f);

            // Red, red, rainbow fills the hand with three slots. The run then scores 100 with the
            // rainbow bonus and no failed-catch sound.
            Bite(Color.kRed, Color.kRed, Color.kRainbow);
            Assert.Contains("log: Karl: Bite", Output.ToString());
            Assert.Equal(3, Object.FindObjectsOfType<HandSlotController>().Length);

            Click();
            EngineLoop.RunFor(2f);
            // Two seconds after the reel-in click the hook is celebrating, and four more seconds
            // bring it back to ready to cast.
            Assert.Equal(HookController.eHookState.kCelebrating, Hook.HookState);
            EngineLoop.RunFor(4f);
            string output = Output.ToString();
            Assert.Contains("text FancyText: +100 Rainbow Bonus!", output);
            Assert.Contains("text FancyText: Total: 100", output);
            Assert.Contains("log: Karl: Shoot", output);
            Assert.Contains("sound: SE_canStack", output);
            Assert.Contains("log: Karl: FinishCatch", output);
            Assert.DoesNotContain("SE_FailCatch01", output);
            Assert.Equal(100f, ScoreMeter.Instance.score);
            Assert.Equal(HookController.eHookState.kReadyToCast, Hook.HookState);
        }

        [Fact]
        public void AMismatchedColourInAGroupOfThreeReelsInAndScoresTheHandAsCarp()
        {
            Start();
            Click();
            EngineLoop.RunFor(1f);
            Bite(Color.kBlue, Color.kRainbow, Color.kGreen);
            // The mismatched third fish starts the reel-in at once, with no click. The hand then
            // scores +0 as carp, and the meter must read 10.
            Assert.Equal(HookController.eHookState.kReelingIn, Hook.HookState);

            EngineLoop.RunFor(5f);
            string output = Output.ToString();
            Assert.Contains("text FancyText: +0 Carp!", output);
            Assert.Contains("sound: AU_Laugh", output);
            Assert.Equal(10f, ScoreMeter.Instance.score);

            // The carp reel-in left the hook empty: the next first bite is Karl's, and an empty reel is booed.
            Output.GetStringBuilder().Clear();
            // The log is cleared first, so these checks see only the second cast.
            Click();
            EngineLoop.RunFor(1f);
            Bite(Color.kRed);
            Assert.Contains("log: Karl: Bite", Output.ToString());
            Click();
            EngineLoop.RunFor(6f);
            // Casting again and reeling in with nothing on the hook must produce the boo sound.
            Click();
            EngineLoop.RunFor(1f);
            Click();
            Assert.Contains("AU_Boo", Output.ToString());
        }

        [Fact]
        public void TheFifteenthFishHooksAutomaticallyAndNoMoreBiteMeanwhile()
        {
            Start();
            Click();
            EngineLoop.RunFor(1f);
            // Fifteen yellow fish leave the hook still in the water. The fish moved onto it next
            // must not bite, and the reel-in must start within half a second.
            Bite(Enumerable.Repeat(Color.kYellow, 15).ToArray());
            Assert.Equal(HookController.eHookState.kInWater, Hook.HookState);
            var late = Swimming().First();
            late.transform.position = Hook.transform.position;
            EngineLoop.RunFor(0.5f);
            Assert.Equal(HookController.eHookState.kReelingIn, Hook.HookState);
            Assert.Equal(FishController.eFishState.kSwimming, (FishController.eFishState)Build.Get(late, "m_fishState"));
            Assert.Equal(15, Object.FindObjectsOfType<HandSlotController>().Length);
        }

        [Fact]
        public void ABadCastOnTheDockReelsItselfInWithNoFishAndItsEffectLandsWhereTheHookHit()
        {
            Start();
            // Pulling the stick back for 2 s before the cast sends the cast onto the dock.
            Stick(0f, -1f, 2f, 0.5f);
            Click();
            EngineLoop.RunFor(0.4f);
            var fx = GameObject.Find("BadCastFx(Clone)");
            // The bad-cast effect must appear within 0.2 of where the hook landed. Three seconds
            // later the NoFish line and a boo must be logged, and the hook must be ready to cast.
            Assert.True(Vector3.Distance(fx.transform.position, Hook.transform.position) < 0.2f);

            EngineLoop.RunFor(3f);
            string output = Output.ToString();
            Assert.Contains("sound: AU_Boo", output);
            Assert.Contains("log: Karl: NoFish", output);
            Assert.Equal(HookController.eHookState.kReadyToCast, Hook.HookState);
        }

        [Fact]
        public void ATuberTheHookTouchesInTheWaterAddsItsTimeButNotOutOfIt()
        {
            Start();
            EngineLoop.RunFor(2f);
            var tuber = Object.FindObjectOfType<TubeController>();
            // Killing the tuber's tweens stops them from moving it, so the positions set here stay
            // put.
            DG.Tweening.DOTween.Kill(tuber.transform);
            // The hook has not been cast yet, so a touch here must give no bonus.
            tuber.transform.position = Hook.transform.position;
            EngineLoop.RunFor(1f);
            Assert.DoesNotContain("+15 Seconds", Output.ToString());

            tuber.transform.position = new Vector3(2f, 0f, 2f);
            Click();
            EngineLoop.RunFor(1f);
            float before = Counter.Instance.counter;
            tuber.transform.position = Hook.transform.position;
            EngineLoop.RunFor(1f);
            Assert.Contains("text Reward: +15 Seconds", Output.ToString());
            // Fifteen seconds are added while one second runs down, so the counter equals before +
            // 14 to one decimal.
            Assert.Equal(before + 15f - 1f, Counter.Instance.counter, 1);
            EngineLoop.RunFor(1f);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // tuber was destroyed after paying out.
            Assert.True(tuber == null);
        }

        [Fact]
        public void HelpAsksToSteerWhenTheHookSitsInTheWaterAndGoesAwayAfterItsTime()
        {
            Start();
            Click();
            // 8.5 s after the cast the steering help must be showing, and 3.5 s later it must be
            // gone.
            EngineLoop.RunFor(8.5f);
            Assert.Contains("text Text: Push the stick to steer your lure", Output.ToString());
            Assert.NotNull(GameObject.Find("HelpMoveLure(Clone)"));
            EngineLoop.RunFor(3.5f);
            Assert.Null(GameObject.Find("HelpMoveLure(Clone)"));
        }

        [Fact]
        public void KarlsCelebrationTextPopsUpAndHidesItself()
        {
            Start();
            // Passing true includes inactive objects, so the text is found while it is hidden.
            var text = Object.FindObjectOfType<FishCelebrateText>(true);
            text.Celebrate1("Whopper!");
            EngineLoop.RunFor(0.5f);
            Assert.True(text.gameObject.activeSelf);
            Assert.Contains("text CelebrateLine: Whopper!", Output.ToString());
            EngineLoop.RunFor(1.2f);
            // Shown at 0.5 s and hidden again by 1.7 s after the call.
            Assert.False(text.gameObject.activeSelf);
        }

        [Fact]
        public void KarlsCelebrationTextCalledAgainStaysUpItsFullTime()
        {
            Start();
            var text = Object.FindObjectOfType<FishCelebrateText>(true);
            text.Celebrate1("Whopper!");
            EngineLoop.RunFor(1f);
            text.Celebrate1("Monster!");
            // A second call at 1 s keeps the text up at 2 s, past the point where a single call
            // has already hidden it.
            EngineLoop.RunFor(1f);
            Assert.True(text.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(4, 0)]
        [InlineData(5, 1)]
        public void TheTrophyNeedsAFishOfAllFiveColours(int colours, int rewards)
        {
            Start();
            // Reward tracking starts for this game before play, so the GameOver signal can grade
            // the catch.
            SignalManager.Instance.EmitSignal("StartTrackingGame", Object.FindObjectOfType<GameRewardMaster>().Game);
            Click();
            EngineLoop.RunFor(1f);
            // Groups of three of one colour: no carp ends the hand early.
            Bite(new[] { Color.kRed, Color.kBlue, Color.kGreen, Color.kYellow, Color.kRainbow }.Take(colours).SelectMany(c => new[] { c, c, c }).ToArray());
            SignalManager.Instance.EmitSignal("GameOver");
            // Only the hand with all five colours must earn a reward.
            Assert.Equal(rewards, GameRewardMaster.Current.EarnedRewards.Count);
        }
    }
}
