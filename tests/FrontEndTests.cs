// The Tilt Five front end built by play/'s builders: the intro, the MainMenu wheel with its lobby, the
// intermediate scene, and the choice kept for the return to the menu.
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tests drive input through Host and UnityEngine.Input and read the result from the Title
    /// text, the active scene and the log.
    /// </summary>
    public class FrontEndTests : EngineTest
    {
        private static string Title { get { return GameObject.Find("Title").GetComponent<TMPro.TMP_Text>().text; } }

        /// <summary>
        /// A press is held for 0.2 s and released for 0.3 s, so each takes half a second and the
        /// next press starts from a released state.
        /// </summary>
        private static void Press(System.Action<bool> set)
        {
            set(true);
            EngineLoop.RunFor(0.2f);
            set(false);
            EngineLoop.RunFor(0.3f);
        }

        /// <summary>
        /// The trigger is either fully pulled (1) or released (0), and Stick pushes only along x.
        /// </summary>
        private static void Trigger() { Press(on => Host.SetTrigger(PlayerIndex.One, on ? 1f : 0f)); }
        private static void Stick(float x) { Press(on => Host.SetStick(PlayerIndex.One, new Vector2(on ? x : 0f, 0f))); }

        private static GameObject OpenMenu()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("MainMenu");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(0.5f);
            // Returns the circular menu's lobby object so tests can check whether it is shown.
            return Object.FindObjectOfType<CustomLorvavioScript.CircularMenu>().multiglassesLobby.gameObject;
        }

        [Fact]
        public void TheStickTurnsTheWheelTheTriggerLaunchesTheGameAndTheMenuShowsItOnReturn()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Intro");
            Host.Connect(PlayerIndex.One);
            // 3.5 s carries the intro into the main menu, whose first title is Copter Capture; one
            // push of the stick to the left turns the wheel to Tumbly Towers.
            EngineLoop.RunFor(3.5f);
            Assert.Equal("Copter Capture", Title);
            Stick(-1f);
            Assert.Equal("Tumbly Towers", Title);

            Trigger();
            Press(on => UnityEngine.Input.SetKey("Submit", on));
            // Carriage returns are removed so the newline match holds on any platform, and the
            // newline keeps a longer scene name from matching.
            Assert.Contains("scene: MainMenu\n", Output.ToString().Replace("\r", ""));
            Assert.Contains("scene: IntermediateScene", Output.ToString());
            Assert.Equal("TargetShooting", SceneManager.GetActiveScene().name);
            // The chosen option, 2, is stored in PlayerPrefs, and the reloaded menu shows Tumbly
            // Towers again.
            Assert.Equal(2, PlayerPrefs.GetInt("SelectedOption"));

            SceneManager.LoadScene("MainMenu");
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Tumbly Towers", Title);
        }

        [Fact]
        public void TheLoadersLoadTheirScenesByName()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Boot");
            // Build.Add sets the named field on the new component; Loader replaces the open scene
            // with Intro.
            Build.Add<Loader>(new GameObject("Loader"), ("m_SceneName", "Intro"));
            EngineLoop.RunFor(0.1f);
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);

            Build.Add<SceneLoader>(new GameObject("SceneLoader"), ("sceneName", "MainMenu"));
            EngineLoop.RunFor(0.1f);
            // The scene loader's scene is added to the open one.
            Assert.True(SceneManager.GetSceneByName("MainMenu").IsValid());
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ATwoPlayerChoiceWaitsForTheSecondPlayersGlassesAndWand()
        {
            OpenMenu();
            Stick(-1f);
            Trigger();
            // A push of the stick moves the selection one button down, to "2 Players", which Submit takes.
            Press(on => Host.SetStick(PlayerIndex.One, new Vector2(0f, on ? -1f : 0f)));
            Press(on => UnityEngine.Input.SetKey("Submit", on));
            // Two seconds on, the menu stays open with the wait message until player two connects.
            EngineLoop.RunFor(2f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Contains("text WaitMessage: Waiting for Player Two's glasses and wand...", Output.ToString());

            Host.Connect(PlayerIndex.Two);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("TargetShooting", SceneManager.GetActiveScene().name);
            // desiredPlayerCount is unsigned, hence 2u.
            Assert.Equal(2u, MultiglassesLobby.desiredPlayerCount);
        }

        [Fact]
        public void ButtonTwoCancelsTheLobbyAndTheWheelTurnsAgainOnceTheTriggerIsReleased()
        {
            var lobby = OpenMenu();
            Trigger();
            Assert.True(lobby.activeSelf);
            // Button two hides the lobby, and after that the stick turns the wheel again.
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Two, on));
            Assert.False(lobby.activeSelf);
            Stick(-1f);
            Assert.Equal("Tumbly Towers", Title);
        }

        [Fact]
        public void OptionZeroQuits()
        {
            var lobby = OpenMenu();
            // Pushing right from the first title reaches Exit; pulling the trigger on it requests
            // quit and leaves the lobby hidden.
            Stick(1f);
            Assert.Equal("Exit", Title);
            Trigger();
            Assert.True(EngineLoop.QuitRequested);
            Assert.False(lobby.activeSelf);
        }

        private static TiltFiveManager2 PlayRound(Vector3 playerOneHead)
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("TargetShooting");
            // Glasses poses are set before connecting so the round's first frames see them; player
            // two connects only when the static desiredPlayerCount asks for more than one player.
            Host.SetGlassesPose(PlayerIndex.One, playerOneHead, Quaternion.identity);
            Host.SetGlassesPose(PlayerIndex.Two, new Vector3(0, 0.5f, 0.8f), Quaternion.Euler(0, 180, 0));
            Host.Connect(PlayerIndex.One);
            if (MultiglassesLobby.desiredPlayerCount > 1) Host.Connect(PlayerIndex.Two);
            EngineLoop.RunFor(0.5f);
            return Object.FindObjectOfType<TiltFiveManager2>();
        }

        /// <summary>
        /// Searches under Multiglasses with Transform.Find, which, unlike GameObject.Find, also
        /// returns inactive children; a missing part gives null.
        /// </summary>
        private static GameObject Part(string name) { return GameObject.Find("Multiglasses").transform.Find(name)?.gameObject; }

        [Fact]
        public void InATwoPlayerRoundEachNametagRidesItsPlayersHeadFacingTheOtherAndPlayerTwoIsSetUp()
        {
            // desiredPlayerCount is static, so setting it here reaches the round that PlayRound
            // builds.
            MultiglassesLobby.desiredPlayerCount = 2;
            var t5 = PlayRound(new Vector3(0, 0.5f, -0.8f));
            var tag1 = GameObject.Find("Nametag1").transform;
            var tag2 = GameObject.Find("Nametag2").transform;
            // Each tag is parented to its own player's pose root.
            Assert.Same(Glasses.GetPoseRoot(PlayerIndex.One).transform, tag1.parent);
            Assert.Same(Glasses.GetPoseRoot(PlayerIndex.Two).transform, tag2.parent);
            // Each tag's text side (its back) faces the other player.
            Assert.True(Vector3.Dot(tag1.forward, Vector3.back) > 0.99f);
            Assert.True(Vector3.Dot(tag2.forward, Vector3.forward) > 0.99f);
            Assert.Equal(new Vector3(0, 0.5f, 0.8f), GameObject.Find("Player2Head").transform.position);
            // ~(1 << layer) masks out only that one layer: player two's glasses do not draw player
            // two's tag, and the spectator view does not draw player one's.
            Assert.Equal(~(1 << Scenes.PlayerTwoTagLayer), (int)t5.playerTwoSettings.glassesSettings.cullingMask);
            Assert.Equal(~(1 << Scenes.PlayerOneTagLayer), (int)t5.spectatorSettings.cullingMask);
            Assert.Same(t5.playerOneSettings.gameboardSettings.currentGameBoard, t5.playerTwoSettings.gameboardSettings.currentGameBoard);
        }

        [Fact]
        public void InAOnePlayerRoundPlayerTwosPartsStayOffAndThePanelsTurnToPlayerOnesSide()
        {
            var t5 = PlayRound(new Vector3(0.8f, 0.5f, 0f));
            Assert.False(Part("Nametag2").activeSelf);
            Assert.False(Part("Player2Head").activeSelf);
            // -1 is every layer, so with no second player nothing is culled, and player two copies
            // player one's board.
            Assert.Equal(-1, (int)t5.playerTwoSettings.glassesSettings.cullingMask);
            Assert.True(t5.playerTwoSettings.gameboardSettings.copyPlayerOneGameboard);
            // Player one sits at the board's east side: the panels, score and timer turn to it.
            Assert.Equal(270f, GameObject.Find("EndGamePanel").transform.localEulerAngles.y, 2);
            Assert.Equal(90f, GameObject.Find("Round").transform.Find("Instructions").localEulerAngles.y, 2);
            Assert.Equal(270f, GameObject.Find("ScoreMeter").transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void ButtonOneTurnsTheBoardByTheViewsNextQuarterTurnAndRestorePutsItBack()
        {
            var board = PlayRound(new Vector3(0.8f, 0.5f, 0f)).playerOneSettings.gameboardSettings.currentGameBoard.transform;
            // Player one at the board's east side looks west, 10 degrees past it: the main camera is that view.
            Host.SetGlassesPose(PlayerIndex.One, new Vector3(0.8f, 0.5f, 0f), Quaternion.Euler(0, -100, 0));
            Press(on => Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, on));
            var configuration = Object.FindObjectOfType<SceneConfiguration>();
            // -270 and 90 are the same heading modulo 360: the world rotation is stored unwrapped
            // while the board's euler angle reads 90, and Restore returns the board to 0.
            Assert.Equal(-270f, configuration.m_worldRotation.y, 2);
            Assert.Equal(90f, board.eulerAngles.y, 2);
            configuration.Restore();
            Assert.Equal(0f, board.eulerAngles.y, 2);
        }
    }
}
