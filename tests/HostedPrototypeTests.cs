// The prototype tools on the round (HostedPrototype: ActionPrototype, TemplateMain, AddScoreByKeyDown) and the desk
// build's debug fire keys (RCDebugFire) on ActionShooter's blaster.
using System.Collections.Generic;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Every key and wand button here goes through EngineTest's Key and Press, which hold the input
    /// for 0.1 s, release it and run another 0.1 s, so each press takes 0.2 s of engine time.
    /// </summary>
    public class HostedPrototypeTests : EngineTest
    {
        [Fact]
        public void ScoreKeysAddTheirPointsWandButtonsPopUpPointsAndXEndsTheGame()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("HostedPrototype");
            Host.Connect(PlayerIndex.One);
            var scores = new List<int>();
            var signals = new List<string>();
            // The score payloads are collected in arrival order, so the later assert also checks
            // that P's points come before M's.
            SignalManager.Instance.SubscribeToSignal<int>("AddToScore", scores.Add);
            SignalManager.Instance.SubscribeToSignal("Penalty", () => signals.Add("Penalty"));
            SignalManager.Instance.SubscribeToSignal("GameOver", () => signals.Add("GameOver"));
            // Half a second lets the loaded scene start before any key is read.
            EngineLoop.RunFor(0.5f);
            Key(KeyCode.P);
            Key(KeyCode.M);
            Assert.Equal(new[] { 100, -50 }, scores);
            Key(KeyCode.Alpha8);
            Assert.Contains("sound: SFX_Prototype", Output.ToString());

            Press(TiltFive.Input.WandButton.A);
            Assert.Contains("text Positive Points: 200", Output.ToString());
            Press(TiltFive.Input.WandButton.B);
            Assert.Contains("text Negative Points: -200", Output.ToString());
            // A adds no watched signal, so after A and B the list holds only B's Penalty.
            Assert.Equal(new[] { "Penalty" }, signals);
            Press(TiltFive.Input.WandButton.X);
            Assert.Equal(new[] { "Penalty", "GameOver" }, signals);
        }

        [Fact]
        public void TheDebugKeysFireTheBlasterAfterItsCooldownAndReloadIt()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("ActionShooter");
            EngineLoop.RunFor(0.5f);
            var blaster = Object.FindObjectOfType<ChargeLauncher>(true);
            Key(KeyCode.F);
            // This second press comes 0.2 s after the first and must not fire. The third press
            // below comes 0.6 s after the first and must fire, so the cooldown falls between those
            // two gaps.
            Key(KeyCode.F);
            Assert.Equal(1, Shots());
            EngineLoop.RunFor(0.2f);
            Key(KeyCode.F);
            Assert.Equal(2, Shots());
            // The shot takes ammo, which makes the reload on R visible as a return to full
            // capacity.
            Assert.True(blaster.ammoLevel < blaster.ammoCapacity);
            Key(KeyCode.R);
            Assert.Contains("sound: SE_Reload", Output.ToString());
            Assert.Equal(blaster.ammoCapacity, blaster.ammoLevel);
        }

        /// <summary>
        /// Counts every blaster sound printed since the test began, so the count is cumulative
        /// across presses.
        /// </summary>
        private int Shots() { return System.Text.RegularExpressions.Regex.Matches(Output.ToString(), "sound: SE_Blaster").Count; }
    }
}
