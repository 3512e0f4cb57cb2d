// The Tilt Five front end built by play/'s builders: the intro, the MainMenu wheel with its lobby, the
// intermediate scene, and the choice kept for the return to the menu.
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    public class FrontEndTests : EngineTest
    {
        private static string Title { get { return GameObject.Find("Title").GetComponent<TMPro.TMP_Text>().text; } }

        private static void Press(System.Action<bool> set)
        {
            set(true);
            EngineLoop.RunFor(0.2f);
            set(false);
            EngineLoop.RunFor(0.3f);
        }

        private static void Trigger() { Press(on => Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f)); }
        private static void Stick(float x) { Press(on => Host.SetStick(PlayerIndex.One, new Vector2(on ? x : 0f, 0f))); }

        private static GameObject OpenMenu()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("MainMenu");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(0.5f);
            return Object.FindObjectOfType<CustomLorvavioScript.CircularMenu>().multiglassesLobby.gameObject;
        }

        [Fact]
        public void TheStickTurnsTheWheelTheTriggerLaunchesTheGameAndTheMenuShowsItOnReturn()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Intro");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(3.5f);
            Assert.Equal("Copter Capture", Title);
            Stick(-1f);
            Assert.Equal("Tumbly Towers", Title);

            Trigger();
            Press(on => UnityEngine.Input.SetKey("Submit", on));
            Assert.Contains("scene: MainMenu\n", Output.ToString().Replace("\r", ""));
            Assert.Contains("scene: IntermediateScene", Output.ToString());
            Assert.Equal("TargetShooting", SceneManager.GetActiveScene().name);
            Assert.Equal(2, PlayerPrefs.GetInt("SelectedOption"));

            SceneManager.LoadScene("MainMenu");
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Tumbly Towers", Title);
        }

        [Fact]
        public void ATwoPlayerChoiceWaitsForTheSecondPlayersGlassesAndWand()
        {
            OpenMenu();
            Stick(-1f);
            Trigger();
            GameObject.Find("TwoPlayerButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineLoop.RunFor(2f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Contains("text WaitMessage: Waiting for Player Two's glasses and wand...", Output.ToString());

            Host.Connect(PlayerIndex.Two);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("TargetShooting", SceneManager.GetActiveScene().name);
            Assert.Equal(2u, MultiglassesLobby.desiredPlayerCount);
        }

        [Fact]
        public void ButtonTwoCancelsTheLobbyAndTheWheelTurnsAgainOnceTheTriggerIsReleased()
        {
            var lobby = OpenMenu();
            Trigger();
            Assert.True(lobby.activeSelf);
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Two, on));
            Assert.False(lobby.activeSelf);
            Stick(-1f);
            Assert.Equal("Tumbly Towers", Title);
        }

        [Fact]
        public void OptionZeroQuits()
        {
            var lobby = OpenMenu();
            Stick(1f);
            Assert.Equal("Exit", Title);
            Trigger();
            Assert.True(EngineLoop.QuitRequested);
            Assert.False(lobby.activeSelf);
        }
    }
}
