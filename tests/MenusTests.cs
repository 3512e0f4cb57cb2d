// The Uno menu screens of the FrontEnd scene, opened by the menu framework (ControllerShim's UIManager) through
// the scene's menu graph (MenuHost) on the first profile, as play/'s scene builder joins them.
using System.Collections.Generic;
using ControllerShim;
using Play;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Drives the Uno front-end menus in the FrontEnd scene through MenuHost's Open, Press, Slide
    /// and Back calls and its shortcut calls, then reads TextMeshPro text, object states, the
    /// profile's economy and data, and the shared Output log. The constructor clears static UI
    /// flags and the static pop-up queue, closes every screen UIManager still has open, loads
    /// FrontEnd and connects player one, so no login, reward or event state carries over from
    /// another test. Go and Text find objects by a path that begins with a screen name, including
    /// inactive objects. Step presses a named button and runs half a second so the screen has
    /// updated before the next read.
    /// </summary>
    public class MenusTests : EngineTest
    {
        /// <summary>
        /// Read on every use, so after a profile switch it names the newly selected player, which
        /// the trophy-room test checks with Assert.Same.
        /// </summary>
        private static GamePlayer Profile { get { return GameDirector.Instance.player; } }
        /// <summary>
        /// Looked up on every use, so after Boot reloads FrontEnd it returns the host of the new
        /// scene.
        /// </summary>
        private static MenuHost Menu { get { return Object.FindObjectOfType<MenuHost>(); } }

        public MenusTests()
        {
            // These flags are static and would otherwise carry a login, a reward streak, a game
            // event or a dialog type from an earlier test into this one.
            MainMenuUI.IsNewLogin = MainMenuUI.IsNewDailyLogin = false;
            DailyRewardUI.IsShowOnly = false;
            DailyRewardUI.StreakCount = 0;
            GameEventUI.EventData = null;
            RewardPopUpUI.DialogType = RewardPopUpUI.eDialogType.Default;
            // The pop-up queue is static: rewards paid in an earlier test's scenes would still be waiting.
            typeof(RewardPopUpUI).GetField("s_InstantPopUps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new List<string>());
            // Close reports whether it closed a screen, so the loop runs until none is left open.
            while (UIManager.Close()) { }
            Scenes.RegisterAll();
            SceneManager.LoadNow("FrontEnd");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(0.5f);
        }

        /// <summary>An object of the scene by its path from a screen, active or not.</summary>
        private static GameObject Go(string path)
        {
            // Everything before the first slash names the screen, which is searched among all
            // objects, inactive ones too; the rest is passed to transform.Find. For
            // "MainMenuUI/Buttons/Play" that means the object MainMenuUI, then its child
            // Buttons/Play; a missing screen or child throws NullReferenceException, which fails
            // the test.
            int slash = path.IndexOf('/');
            var screen = System.Array.Find(Object.FindObjectsOfType<GameObject>(true), g => g.name == (slash < 0 ? path : path.Substring(0, slash)));
            return slash < 0 ? screen : screen.transform.Find(path.Substring(slash + 1)).gameObject;
        }

        private static string Text(string path) { return Go(path).GetComponent<TMP_Text>().text; }

        private static void Step(string button) { Menu.Press(button); EngineLoop.RunFor(0.5f); }

        [Fact]
        public void MainMenuShowsThePendingNotificationsOnceThenTheDailyReward()
        {
            // Opening the main menu shows the pending notification and empties the queue; while it
            // is shown, the Play button's collider is disabled so Play cannot be pressed.
            Profile.data.pendingNotifications.Add("Welcome back!");
            Menu.Open("MainMenuUI");
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Welcome back!", Text("NotificationUI/Notification"));
            Assert.Empty(Profile.data.pendingNotifications);
            Assert.False(Go("MainMenuUI/Buttons/Play").GetComponent<BoxCollider>().enabled);

            // Dismissing the notification leads to day 1 of the daily reward, which pays 10 coins;
            // 3 s later Play is enabled again and the new-daily-login flag is cleared.
            Object.FindObjectOfType<NotificationUI>().OnSubmit(null);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Day 1 of your streak: coins!", Text("DailyRewardUI/Message"));
            Assert.Equal(10, Profile.totalEconomy);
            Assert.Equal("10", Text("RewardPopUpUI/PopUp 1/Economy/Amount"));
            EngineLoop.RunFor(3f);
            Assert.True(Go("MainMenuUI/Buttons/Play").GetComponent<BoxCollider>().enabled);
            Assert.False(MainMenuUI.IsNewDailyLogin);
            Assert.Contains("sound: Host_Banter", Output.ToString());
        }

        [Fact]
        public void ARestartTheSameDayShowsNoDailyRewardAndALoginADayLaterShowsAndPaysDayTwo()
        {
            // After Boot the profile has already logged in today, so no reward text appears and
            // the balance stays 0.
            Boot("FrontEnd");
            Menu.Open("MainMenuUI");
            EngineLoop.RunFor(3f);
            Assert.DoesNotContain("Day 1 of your streak", Output.ToString());
            Assert.Equal(0, Profile.totalEconomy);
            // The last login is moved back one day and saved, so the next Boot counts as the
            // following day and pays day 2: 20 coins, raising the balance from 0 to 20 and the
            // login count to 2.
            Profile.data.m_LastLoginDate = System.DateTime.UtcNow.AddDays(-1).ToBinary();
            PlayerManager.Instance.Save();

            Boot("FrontEnd");
            Menu.Open("MainMenuUI");
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Day 2 of your streak: coins!", Text("DailyRewardUI/Message"));
            Assert.Equal(20, Profile.totalEconomy);
            Assert.Equal(2, Profile.data.m_DailyLoginCount);
        }

        [Fact]
        public void ThePrizeZoneShowsTheNextSpinsCostAndTheDrawnItemsOnTheGearCellsPayingAndGivingNothing()
        {
            Menu.Open("MainMenuUI");
            EngineLoop.RunFor(3f);
            // After day 1's 10 coins the next spin costs 20 but is still logged as available;
            // opening the zone neither pays nor spins, so the balance stays 10 and m_SpinIndex
            // stays 0.
            Menu.PrizeZone();
            Assert.Contains("Prize zone: the next spin costs 20, available: True, coins: 10", Output.ToString());
            var shipped = System.Array.ConvertAll(Resources.LoadAll<EconomyItemDefinition>("Uno/Data/EconomyItems"), i => i.DisplayName);
            // Each of the three gear cells must show the display name of one of the shipped
            // economy items.
            for (int i = 1; i <= 3; i++) Assert.Contains(Text("MainMenuUI/Prizes/Gear " + i + "/Item"), shipped);
            Assert.Equal(10, Profile.totalEconomy);
            Assert.Equal(0, Profile.data.m_SpinIndex);
        }

        [Fact]
        public void TheDailyRewardShownFromThePrizesGivesNothing()
        {
            // Reached through Prizes instead of a login, the day 1 message still shows but the
            // balance stays 0.
            Menu.Prizes();
            EngineLoop.RunFor(3f);
            Assert.Equal("Day 1 of your streak: coins!", Text("DailyRewardUI/Message"));
            Assert.Equal(0, Profile.totalEconomy);
        }

        [Fact]
        public void AnItemRewardShowsOnACellHiddenOrShowingCoinsUntilThenWithoutAnInactiveCoroutine()
        {
            // Build.Get and Build.Set reach private fields by name; pool index 1 backs the Day 2
            // cell and index 2 backs the Day 3 cell, as the checks below read them.
            var pools = (System.Array)Build.Get(GlobalRewardMaster.Current.GetComponent<DailyRewards>(), "m_DailyRewardPools");
            var item = new[] { new ItemReward { Item = Resources.LoadAll<EconomyItemDefinition>("Uno/Data/EconomyItems")[0] } };
            Build.Set(pools.GetValue(1), "m_ItemRewardPool", item);
            Menu.Prizes();
            EngineLoop.RunFor(3f);
            // The second pool is changed after the screen has been shown once, so the second
            // Prizes call must redraw cells that are inactive without logging Unity's "Coroutine
            // couldn't be started" message.
            Build.Set(pools.GetValue(2), "m_ItemRewardPool", item);
            Menu.Prizes();
            EngineLoop.RunFor(0.5f);
            Assert.DoesNotContain("Coroutine couldn't be started", Output.ToString());
            Assert.True(Go("DailyRewardUI/Day 2/Locked/Item").activeInHierarchy);
            Assert.Equal("?", Text("DailyRewardUI/Day 3/Locked/Item/Name"));
            Assert.False(Go("DailyRewardUI/Day 3/Locked/Gold").activeSelf);
        }

        [Fact]
        public void FreePlayPagesThroughTheShippedGamesStoppingAtTheEndsAndStartsOne()
        {
            Menu.Open("FreePlayUI");
            EngineLoop.RunFor(0.5f);
            // The first cell shows the first page's box art; PageLeft on the first page and a
            // second PageRight on the last page both leave it unchanged, so only two pages are
            // reachable.
            var image = Go("FreePlayUI/Cell 1/Card/Image").GetComponent<MeshRenderer>();
            Assert.Equal("TargetShootingBoxArt", image.sharedMaterial.mainTexture.name);
            Step("FreePlay_PageLeft");
            Assert.Equal("TargetShootingBoxArt", image.sharedMaterial.mainTexture.name);
            Step("FreePlay_PageRight");
            Assert.Equal("PrivateEyeBoxArt", image.sharedMaterial.mainTexture.name);
            Step("FreePlay_PageRight");
            Assert.Equal("PrivateEyeBoxArt", image.sharedMaterial.mainTexture.name);
            Step("FreePlay_PageLeft");
            // ButtonSelect takes a 0-based index, so :0 is Cell 1; an owned game's prompt reads
            // "Play" and Submit logs the scene load.
            Step("FreePlay_ButtonSelect:0");
            Assert.Equal("Play", Text("FreePlayUI/Prompt/PlayPrompt/PlayLabel"));
            Step("FreePlay_Submit");
            Assert.Contains("scene: TargetShooting", Output.ToString());
        }

        [Fact]
        public void TheScoreboardOverTheStartedGameScoresItsFinishTimeAndEntersOnTheGamesLayer()
        {
            Menu.Open("FreePlayUI");
            EngineLoop.RunFor(0.5f);
            Step("FreePlay_ButtonSelect:0");
            // The Game Director's graph loads the game and, over it, the scoreboard its data names.
            Step("FreePlay_Submit");
            EngineLoop.RunFor(1f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.1f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(15f);
            Press(TiltFive.Input.WandButton.T5);
            Assert.Contains("] text FinalTime: 00:1", Output.ToString());
            Assert.Equal(300, Profile.gameScore);
            var board = GameObject.Find("TargetShootingScoreboard");
            Assert.All(board.GetComponentsInChildren<Transform>(), t => Assert.Equal(LayerMask.NameToLayer("UI"), t.gameObject.layer));
        }

        [Fact]
        public void ALockedGameShowsItsPriceAndCannotBePlayedUntilBought()
        {
            Menu.Open("FreePlayUI");
            EngineLoop.RunFor(0.5f);
            Step("FreePlay_PageRight");
            // Index 3 selects Cell 4, whose game costs 30; with 0 coins Submit plays the failure
            // sound, leaves the game Available and starts no scene.
            Step("FreePlay_ButtonSelect:3");
            Assert.Equal("30", Text("FreePlayUI/Cell 4/Card/Price/Label"));
            Assert.Equal("Buy", Text("FreePlayUI/Prompt/PlayPrompt/PlayLabel"));
            Step("FreePlay_Submit");
            var stackAttack = OwnableItemManager.Instance.GetItem<GameDefinition>("StackAttack");
            Assert.Equal(OwnableItem.eState.Available, stackAttack.GetStateForPlayer(Profile));
            Assert.Contains("sound: UI_Failed", Output.ToString());
            Assert.DoesNotContain("scene: StackAttack", Output.ToString());

            // With 100 coins the same Submit buys the game, leaving 70, marking it Owned,
            // switching the prompt to "Play" and hiding the price.
            Profile.totalEconomy = 100;
            Step("FreePlay_Submit");
            Assert.Equal(OwnableItem.eState.Owned, stackAttack.GetStateForPlayer(Profile));
            Assert.Equal(70, Profile.totalEconomy);
            Assert.Equal("Play", Text("FreePlayUI/Prompt/PlayPrompt/PlayLabel"));
            Assert.False(Go("FreePlayUI/Cell 4/Card/Price").activeSelf);
        }

        [Fact]
        public void AShownCardsSubPagesWrapAndItsLeaderboardShowsTheLocalHighScores()
        {
            // The local score table is filled before the menu opens so that the leaderboard
            // sub-page has a row to show.
            GameScoreManager.Instance.scores["TargetShooting"] = new GameScoreData
            {
                id = "TargetShooting", scores = new List<ScoreData> { new ScoreData { player = "Ann", score = 1200, position = 0 } },
            };
            Menu.Open("FreePlayUI");
            EngineLoop.RunFor(0.5f);
            Step("FreePlay_ButtonSelect:0");
            var labels = new List<string>();
            // The toggle label is read after each of five Two presses, in the order listed.
            for (int i = 0; i < 5; i++) { Press(TiltFive.Input.WandButton.Two); EngineLoop.RunFor(0.3f); labels.Add(Text("FreePlayUI/Prompt/TogglePrompt/ToggleLabel")); }
            Assert.Equal(new[] { "Controls", "Leaderboard", "Online", "Box Art", "Instructions" }, labels);
            // Eight presses in all are three past a full cycle of five, which is the same point as
            // the third press, where the card shows the leaderboard.
            Press(TiltFive.Input.WandButton.Two); Press(TiltFive.Input.WandButton.Two); Press(TiltFive.Input.WandButton.Two);
            EngineLoop.RunFor(0.3f);
            Assert.Equal("Local High Scores", Text("FreePlayUI/Cell 1/Card/Leaderboard/Title"));
            Assert.Equal("Ann", Text("FreePlayUI/Cell 1/Card/Leaderboard/Row 1/Name"));
        }

        [Fact]
        public void TheTogglePromptsGestureHelpPutsUpItsStickPictureWhenShown()
        {
            Menu.Open("FreePlayUI");
            var help = Go("FreePlayUI/Prompt/TogglePrompt/GestureIcon");
            // OnShow is called directly, and the child renderer is searched with inactive objects
            // included, since the icon's picture may still be hidden.
            help.GetComponent<GameDisplayHelp>().OnShow();
            Assert.Equal("THUMBSTICK_LEFTRIGHT", help.GetComponentInChildren<MeshRenderer>(true).sharedMaterial.mainTexture.name);
        }

        [Fact]
        public void TheTrophyRoomEpisodesAndProfilesShowSelectAndStopPagingAtTheEnds()
        {
            var trophies = OwnableItemManager.Instance.SortedTrophies;
            Menu.Open("TrophyRoomUI");
            Assert.Equal("Tower Toppler", Text("TrophyRoomUI/Trophy 2/Name"));
            // Three trophies a page.
            int pages = (trophies.Count - 1) / 3;
            for (int i = 0; i < pages; i++) Step("TrophyRoom_PageRight");
            Assert.Equal(trophies[pages * 3].DisplayName, Text("TrophyRoomUI/Trophy 1/Name"));
            // One more PageRight on the last page must leave the first slot unchanged.
            Step("TrophyRoom_PageRight");
            Assert.Equal(trophies[pages * 3].DisplayName, Text("TrophyRoomUI/Trophy 1/Name"));
            for (int i = 0; i < pages; i++) Step("TrophyRoom_PageLeft");
            Step("TrophyRoom_ButtonSelected:1");
            Assert.Equal("Tower Toppler", Text("TrophyRoomUI/Trophy 2/Name"));
            Assert.Equal("Trophy is Available...", Text("TrophyRoomUI/Description"));
            // Making the first trophy Previewable changes its selected description to the unlock
            // hint for the Trophy Collector.
            trophies[0].SetStateForPlayer(Profile, OwnableItem.eState.Previewable);
            Step("TrophyRoom_ButtonSelected:0");
            Assert.Equal("Win any trophy to unlock the Trophy Collector", Text("TrophyRoomUI/Description"));
            Menu.Back();

            Menu.Open("EpisodeUI");
            Step("Episode_PageRight");
            Step("Episode_ButtonPressed:0");
            Assert.Equal("Play", Text("EpisodeUI/Prompt/PlayPrompt/PlayLabel"));
            Assert.Equal("Two games against the hosts", Go("EpisodeUI/Cell 1/Card").GetComponent<EpisodeCell>().m_InstructionsLabel.text);
            Menu.Back();

            var second = PlayerManager.Instance.CreateNewPlayer();
            second.data.name = "Bea";
            Menu.Open("ProfileSelectUI");
            Assert.Contains("text Name: Bea", Output.ToString());
            // Created profiles are indexed from 0, so :1 selects Bea, who becomes the director's
            // current player.
            Step("ProfileSelect_CreatedSelected:1");
            Assert.Same(second, Profile);
        }

        [Fact]
        public void PauseChangesTheVolumesAndSavesThemOnClose()
        {
            Menu.Open("PauseUI");
            // Opening Pause stops time, and Back restores a time scale of 1.
            Assert.Equal(0f, Time.timeScale);
            Menu.Slide("EffectsSlider:0.4");
            Assert.Equal(0.4f, AudioManager.Instance.parameters[AudioManager.eID.SFX].value, 3);
            Assert.Contains("sound: UI_Slider01", Output.ToString());
            Menu.Back();
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("\\u0022value\\u0022:0.4", System.IO.File.ReadAllText(System.IO.Directory.GetFiles(DataDir, "*PlayerPrefs*")[0]));
        }

        [Fact]
        public void HoldingAAndBOpensTheDebugMenuWhoseButtonsChangeThePlayer()
        {
            // Holding A and B for 3.5 s opens the debug menu; its buttons are pressed without a
            // wait, and the checks that follow show each one acts at once.
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.A, true);
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.B, true);
            EngineLoop.RunFor(3.5f);
            Assert.Equal("Add $100 (current: 0)", Text("DebugMenuUI/AddMoney"));
            Menu.Press("Debug_GiveMoney");
            Assert.Equal(100, Profile.totalEconomy);
            Menu.Press("Debug_ResetAllUnlocks");
            // Resetting all unlocks also sets the profile's stored economy to 0.
            Assert.Equal(0, Profile.data.economy);
        }

        [Fact]
        public void AnActiveGameEventShowsOnLoginPagesItsInfoAndIsAcceptedWithTheTrigger()
        {
            // The completion signal's bool is captured so the test can check that the trigger
            // accepted the event.
            bool? play = null;
            SignalManager.Instance.SubscribeToSignal<bool>("GameEventUIComplete", p => play = p);
            GameEventUI.EventData = new GameEventUI.Data
            {
                EventState = GameEventUI.eEventState.Active, DateTime = System.DateTime.UtcNow.AddDays(2),
                Game = OwnableItemManager.Instance.GetItem<GameDefinition>("Golf"),
            };
            // An event that ends two days from now, shown on a new login, makes the timer start
            // with "01.23:59:", meaning one day, 23 hours and 59 minutes remain.
            MainMenuUI.IsNewLogin = true;
            Menu.Open("MainMenuUI");
            EngineLoop.RunFor(0.5f);
            Assert.StartsWith("01.23:59:", Text("GameEventUI/Timer"));
            // Three Two presses page through the event's information to its leaderboard.
            for (int i = 0; i < 3; i++) { Press(TiltFive.Input.WandButton.Two); EngineLoop.RunFor(0.3f); }
            Assert.True(Go("GameEventUI/Leaderboard").activeSelf);
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.2f);
            Assert.True(play);
        }
    }
}
