// The round every game shares, and the TargetShooting game on it, built by play/'s scene builders.
using System.Collections.Generic;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class RoundTests : EngineTest
    {
        /// <summary>
        /// Names of the watched signals, in the order they were emitted.
        /// </summary>
        private readonly List<string> m_Signals = new List<string>();

        private void Load(string scene, params string[] watched)
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            // The foreach variable is a fresh variable on each iteration, so each handler adds its
            // own signal's name.
            foreach (var s in watched) SignalManager.Instance.SubscribeToSignal(s, () => m_Signals.Add(s));
            Host.Connect(PlayerIndex.One);
        }

        /// <summary>
        /// Takes a setter so the same press can drive a trigger or a button. It holds for the given
        /// time, releases, then settles 0.1 s.
        /// </summary>
        private static void Press(System.Action<bool> set, float hold = 0.1f)
        {
            set(true);
            EngineLoop.RunFor(hold);
            set(false);
            EngineLoop.RunFor(0.1f);
        }

        /// <summary>
        /// One second for the instructions to appear, then a trigger click to dismiss them.
        /// </summary>
        private static void DismissInstructions()
        {
            EngineLoop.RunFor(1f);
            Press(on => Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f));
        }

        [Fact]
        public void CountdownStartsTheGameTheTimerEndsItAndPauseStopsTheTimer()
        {
            Load("TargetShooting", "StartGame", "GameOver", "ExitGame");
            DismissInstructions();
            EngineLoop.RunFor(5f);
            // Five seconds after dismissal the countdown has started the game, and nothing has
            // ended it yet.
            Assert.Equal(new[] { "StartGame" }, m_Signals);

            EngineLoop.RunFor(2f);
            // T5 opens the pause panel. The timer must not move during the 3 s paused, and after
            // button One resumes it is lower again.
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.T5, on));
            float paused = global::Timer.Instance.time;
            EngineLoop.RunFor(3f);
            Assert.Equal(paused, global::Timer.Instance.time);
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, on));
            EngineLoop.RunFor(1f);
            Assert.True(global::Timer.Instance.time < paused);

            // Seventy seconds more runs the round's clock out, bringing GameOver, then ExitGame
            // and the replay prompt.
            EngineLoop.RunFor(70f);
            Assert.Equal(new[] { "StartGame", "GameOver", "ExitGame" }, m_Signals);
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
        }

        [Fact]
        public void ButtonTwoOnThePausePanelFadesOutToAMainMenuThatRuns()
        {
            Load("TargetShooting");
            DismissInstructions();
            EngineLoop.RunFor(6f);
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.T5, on));
            // T5 pauses the round, then Two on the pause panel leaves it. After the fade the main
            // menu must be active with time running at normal speed.
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Two, on));
            EngineLoop.RunFor(1f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ButtonOneTurnsTheInstructionsPage()
        {
            Load("TargetShooting");
            // Button One is pressed while the instructions are still up, without dismissing them,
            // so the page moves from 0 to 1.
            EngineLoop.RunFor(2f);
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, on));
            Assert.Equal(1, Object.FindObjectOfType<InstructionsInset>().index);
        }

        [Fact]
        public void AShotThatHitsATowerRaisesTheScoreShown()
        {
            Load("TargetShooting");
            // The wand is posed before the round starts, yawed 11 degrees left, toward a tower.
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0, 0.2f, -0.8f), Quaternion.Euler(0, -11, 0));
            DismissInstructions();
            EngineLoop.RunFor(6f);
            Assert.Equal(0f, ScoreMeter.Instance.score);

            // A 0.6 s hold fires, and 3 s is left for the hit to reach the score.
            Press(on => Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f), 0.6f);
            EngineLoop.RunFor(3f);
            Assert.True(int.Parse(ScoreMeter.Instance.m_digits.text) >= 100);
            // The score display pads with leading zeros.
            Assert.Contains("text Score: 00", Output.ToString());
        }

        [Fact]
        public void InATwoPlayerRoundEachPlayersTriggerFiresAndTheHitsScoreForThatPlayer()
        {
            MultiglassesLobby.desiredPlayerCount = 2;
            Load("TargetShooting");
            Host.Connect(PlayerIndex.Two);
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0, 0.2f, -0.8f), Quaternion.Euler(0, -11, 0));
            // Player two's wand mirrors player one's with an 11 degree yaw to the right.
            Host.SetWandPose(PlayerIndex.Two, ControllerIndex.Right, new Vector3(0, 0.2f, -0.8f), Quaternion.Euler(0, 11, 0));
            DismissInstructions();
            EngineLoop.RunFor(6f);

            Press(on => Host.SetTrigger(PlayerIndex.Two, on ? 1f : 0f), 0.2f);
            EngineLoop.RunFor(3f);
            Assert.Equal(0f, ScoreMeter.Instance.playerOneScore);
            Assert.True(ScoreMeter.Instance.playerTwoScore >= 100);

            // Player two's score is kept, so the next check can show player one's hit does not
            // change it.
            float two = ScoreMeter.Instance.playerTwoScore;
            Press(on => Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f), 0.2f);
            EngineLoop.RunFor(3f);
            Assert.True(ScoreMeter.Instance.playerOneScore >= 100);
            Assert.Equal(two, ScoreMeter.Instance.playerTwoScore);
        }
    }
}
