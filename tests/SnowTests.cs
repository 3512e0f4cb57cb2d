// Snow, built by play/'s scene builder: the skier sets off down the slope (+z) when the countdown ends, about
// 5.5 s in; with a push at 6.5 s it passes Gate 1 (x 0, z 25) near 10 s, and one second of stick right from
// 9 s takes it through Gate 2 (x 4, z 45) near 13.4 s. The rock stands at x 4, z 115; respawn points every 25 m
// (z 2, 27, ..., 102, ...).
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class SnowTests : EngineTest
    {
        /// <summary>
        /// Found once per load. AfterTheSceneIsLeft keeps the old one across a reload.
        /// </summary>
        private Uno.Snow.PlayerController m_Skier;

        /// <summary>
        /// instructionsUntil is the absolute time at which a 0.2 s trigger pull dismisses the
        /// instructions. The clock checks depend on when this happens.
        /// </summary>
        private void Load(float instructionsUntil = 1f)
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Snow");
            Host.Connect(PlayerIndex.One);
            m_Skier = Object.FindObjectOfType<Uno.Snow.PlayerController>();
            // RunUntil runs to an absolute Time.time, so the times in these tests are measured
            // from the load, as in the opening comment.
            RunUntil(instructionsUntil);
            Trigger(true);
            EngineLoop.RunFor(0.2f);
            Trigger(false);
        }

        private static void Trigger(bool on) { Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f); }
        private static void Stick(float x, float y) { Host.SetStick(PlayerIndex.One, new Vector2(x, y)); }

        /// <summary>
        /// Unlike EngineTest's Press, this tap has no settle time after the release.
        /// </summary>
        private static void Tap(TiltFive.Input.WandButton button)
        {
            Host.SetButton(PlayerIndex.One, button, true);
            EngineLoop.RunFor(0.1f);
            Host.SetButton(PlayerIndex.One, button, false);
        }

        private string State { get { return m_Skier.stateMachine.stateID; } }

        [Fact]
        public void TheSkierWaitsForTheCountdownThenSkisThroughTheGatesSteeredByTheStickAndTheScoreRises()
        {
            Load();
            RunUntil(5f);
            Assert.Equal("Wait", State);
            // Before Go the skier still stands at the first respawn point, z 2, within one
            // decimal.
            Assert.Equal(2f, m_Skier.transform.position.z, 1);

            RunUntil(6.5f);
            // A click of the stick at 6.5 s is the push that starts the skier down the slope.
            Tap(TiltFive.Input.WandButton.Stick);
            RunUntil(9f);
            Assert.Equal("Ski", State);
            Assert.Equal("Update", Object.FindObjectOfType<Uno.Snow.GameController>().stateMachine.stateID);
            // A full push right from 9 to 10 s is what takes the skier through Gate 2 at x 4.
            Stick(1f, 0f);
            RunUntil(10f);
            Stick(0f, 0f);
            RunUntil(14f);
            Assert.Contains("text Positive Points: 100", Output.ToString());
            Assert.Contains("text Bonus Points: 100+10", Output.ToString());
            // 210 is the sum of the points shown: 100 for Gate 1 plus 100 + 10 for Gate 2.
            Assert.Equal(210f, ScoreMeter.Instance.score);
        }

        [Fact]
        public void TheClockStartsAtGoEvenAfterLongInstructionsAndTimesUpBringsTheEndPanel()
        {
            // The instructions stay up until 51 s, and the clock has not run out at that point.
            Load(51f);
            Assert.DoesNotContain("TIME'S", Output.ToString());
            RunUntil(104f);
            // At 104 s the timer reads about 2, so it began at the Go after the late dismissal,
            // not at the load. By 110 s it has run out.
            Assert.Equal(2f, global::Timer.Instance.time, 0);
            RunUntil(110f);
            Assert.Contains("text Time: TIME'S", Output.ToString());
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
        }

        [Fact]
        public void AJumpLandsBackToSkiingButAFlipLandedPastTheThresholdCrashes()
        {
            Load();
            RunUntil(8f);
            // A 0.3 s pull at 8 s is a jump. One second later the skier has landed back in Ski.
            Trigger(true);
            EngineLoop.RunFor(0.3f);
            Trigger(false);
            Assert.Equal("Air", State);
            EngineLoop.RunFor(1f);
            Assert.Equal("Ski", State);
            Assert.Contains("pose Skier: Trick", Output.ToString());

            // The trigger together with the stick pushed forward for 0.5 s flips the skier.
            // Landing within 0.6 s more comes past the threshold and crashes.
            Trigger(true);
            EngineLoop.RunFor(0.1f);
            Stick(0f, 1f);
            EngineLoop.RunFor(0.5f);
            Trigger(false);
            Stick(0f, 0f);
            EngineLoop.RunFor(0.6f);
            Assert.Equal("Crash", State);
            Assert.Contains("pose Skier: Crash", Output.ToString());
        }

        [Fact]
        public void TheTriggerBoostsTheTrickSpinOnlyWhileHeld()
        {
            Load();
            RunUntil(8f);
            Trigger(true);
            EngineLoop.RunFor(0.1f);
            Stick(1f, 0f);
            EngineLoop.RunFor(0.1f);
            Assert.Equal("Air", State);
            // While the trigger is held, the right stick's spin torque is 2. After release it
            // drops to 1, to three decimals.
            Assert.Equal(2f, m_Skier.physics.torque.y, 3);
            Trigger(false);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(1f, m_Skier.physics.torque.y, 3);
        }

        [Fact]
        public void AHazardCrashesTheSkierWhoRespawnsAtTheLastRespawnPointAndButtonOneResetsThere()
        {
            Load();
            RunUntil(7f);
            // Puts the skier at x 4, z 105, in line with the rock at z 115. The last respawn point
            // passed is at z 102.
            m_Skier.transform.position = new Vector3(4f, 0.6f, 105f);
            RunUntil(9f);
            Assert.Contains("pose Skier: Crash", Output.ToString());
            Assert.Equal("Reset", State);
            RunUntil(10f);
            Assert.Equal("Ski", State);
            // After the crash and Reset, the skier is back within 0.5 m of the z 102 respawn point
            // at x 0.
            Assert.InRange(Vector3.Distance(new Vector3(0f, 0.6f, 102f), m_Skier.transform.position), 0f, 0.5f);

            RunUntil(13f);
            // Button One at 13 s resets to the same point, with a second in Reset before Ski.
            Tap(TiltFive.Input.WandButton.One);
            Assert.Equal("Reset", State);
            EngineLoop.RunFor(1f);
            Assert.Equal("Ski", State);
            Assert.InRange(Vector3.Distance(new Vector3(0f, 0.6f, 102f), m_Skier.transform.position), 0f, 0.5f);
        }

        [Fact]
        public void AfterTheSceneIsLeftTheOldSkierNoLongerTakesInput()
        {
            Load();
            RunUntil(7f);
            var old = m_Skier;
            // Reloads the scene. The new instance is not checked; only the old skier is.
            SceneManager.LoadNow("Snow");
            EngineLoop.RunFor(0.5f);
            Trigger(true);
            EngineLoop.RunFor(0.2f);
            // The trigger pull would make a live skier jump into Air, so the old one staying in
            // Ski shows it takes no input.
            Assert.Equal("Ski", old.stateMachine.stateID);
        }
    }
}
