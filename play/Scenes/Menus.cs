// The Uno menu screens in one FrontEnd scene (its start-up check FrontEndInit, its main camera), each held inactive
// until the menu framework (ControllerShim's UIManager) shows it with the parameter it reads: the main menu with its
// hosts, avatar, ticker, banter and prizes (the prize zone's cells, an icon over them); the notification, game event,
// daily reward and reward pop-ups it opens; the free play browser over the shipped games (each card's holder, the
// toggle prompt's button picture); the episode, trophy room and profile select screens; pause, loading tips, a
// leaderboard, instructions, help text and the debug menu. MenuHost stands in for the front end's menu graph: it
// opens screens, presses their buttons, shows the prize zone and goes back. The players and items are the session
// managers' on the globals (Sessions.cs), with the front end's scene-wide rewards added (AddFrontEndRewards).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ControllerShim;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Uno;
using static Play.Build;
using Button = UnityEngine.UI.Button;
using CharacterController = Uno.CharacterController;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Sound group names registered in Build through SoundGroups. The banter group and the five
        /// UI press/select/flip/purchase/fail names are the same strings that MainMenuUI and
        /// FreePlayUI are given later, so a renamed entry here must be renamed there too.
        /// </summary>
        public static readonly string[] MenuSounds =
        {
            "Host_Banter", "UI_Select", "UI_Press", "UI_Flip", "UI_Purchased", "UI_Failed", "UI_Slider01",
        };

        [Scene("FrontEnd")]
        public static void FrontEndMenus()
        {
            // The whole front end is built by MenuScene.Build, so FrontEndMenus and MenuScene stay
            // separate: the Scenes partial only names the scene.
            MenuScene.Build();
        }

        /// <summary>Tumbly Towers' scoreboard, the scene the Game Director's graph names by the game's scoreboard data
        /// (GameScoreboardName) and loads over the game: the round clock scores the finish time, the score card shows
        /// it, and the board enters on its animator onto its data's layer.</summary>
        [Scene("TargetShootingScoreboard")]
        public static void TargetShootingScoreboard()
        {
            // The board's animator has three states. Hidden and Shown loop for 1s. Enter lasts
            // 0.5s and is reached from any state when the Start trigger fires; at the end of its
            // clip (exit time 1) it goes on to Shown.
            var board = Obj("TargetShootingScoreboard");
            var c = new AnimatorControllerAsset("Scoreboard");
            c.AddState("Hidden", 1f, true);
            c.AddState("Enter", 0.5f);
            c.AddState("Shown", 1f, true);
            // A null source makes this an any-state transition, so Start can replay the entry from
            // Hidden or Shown.
            c.AddTransition(null, "Enter").When("Start");
            c.AddTransition("Enter", "Shown", exitTime: 1f);
            Add<GameScoreboard>(board, ("m_animator", Animator(board, c)));
            board.AddComponent<ScoreboardSetup>();
            // The clock gets its time text plus two time bounds (30s and 60s) and three score
            // values (300, 200, 100) to score the finish time with.
            Add<Clock>(Obj("Clock", board.transform), ("timerText", Obj("Time", board.transform).AddComponent<TextMeshPro>()),
                ("bestTime", 30f), ("midTime", 60f), ("bestScore", 300), ("midScore", 200), ("worstScore", 100));
            // The final time's text object starts inactive; ScoreCardClock is handed both the text
            // and its object to show later.
            var final = Obj("FinalTime", board.transform, active: false);
            Add<ScoreCardClock>(Obj("ScoreCard", board.transform), ("clockText", final.AddComponent<TextMeshPro>()), ("clockObject", final));
            var marker = Obj("PlayerMarker", board.transform);
            var looks = new Material[4];
            // Four materials named Player1 to Player4, one per player index, each on its own
            // Standard shader instance so colouring one does not touch the others.
            for (int i = 0; i < looks.Length; i++) looks[i] = new Material(Shader.Find("Standard")) { name = "Player" + (i + 1) };
            Add<PlayerScoreboardMarker>(marker, ("m_text", Obj("Number", marker.transform).AddComponent<TextMeshPro>()),
                ("m_renderer", marker.AddComponent<MeshRenderer>()), ("m_materials", looks));
        }
    }

    internal static class MenuScene
    {
        /// <summary>
        /// Grid sizes shared by the builders below: free play is a 3×2 grid (i % 3, i / 3),
        /// episodes a 4×2 grid (i % 4, i / 4), and the trophy room a row of three.
        /// </summary>
        public const int FreePlayCells = 6, EpisodeCells = 8, TrophyCells = 3;

        /// <summary>
        /// Every menu label is a TextMeshProUGUI on its own child object, starting with the given
        /// text, which is empty by default.
        /// </summary>
        private static TextMeshProUGUI Label(string name, Transform parent, string text = "")
        {
            var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// Each screen surface gets its own Standard material named after the object, which
        /// MenuHost.Show later reports through its main texture.
        /// </summary>
        private static MeshRenderer Screen(string name, Transform parent)
        {
            var r = Obj(name, parent).AddComponent<MeshRenderer>();
            r.material = new Material(Shader.Find("Standard")) { name = name };
            return r;
        }

        /// <summary>An overlay image with its label below it.</summary>
        private static Image Overlay(string name, Transform parent)
        {
            // The overlay object starts inactive, so its image and the "Label" child stay hidden
            // until the cell turns them on.
            var go = Obj(name, parent, active: false);
            Label("Label", go.transform);
            return go.AddComponent<Image>();
        }

        /// <summary>The front end's part of the globals, as the editor links it: on the scene-wide rewards the daily
        /// rewards, coins that grow over a three-day streak (the birthday item has none, so it is never given), and the
        /// prize zone's spinner, whose spins cost more each time and draw from the shipped economy items; and the
        /// items of the shipped trophy previews.</summary>
        public static void AddFrontEndRewards(GameObject globals)
        {
            // The reward components go on the globals' shared reward object taken from
            // OwnableItemManager's m_GlobalRewardObjects, not on the globals object itself.
            var rewards = (GameObject)Get(globals.GetComponent<OwnableItemManager>(), "m_GlobalRewardObjects");
            // DailyRewardPool is a non-public nested type, so it is found by reflection and its
            // array is made with Array.CreateInstance rather than as a typed array.
            var poolType = typeof(DailyRewards).GetNestedType("DailyRewardPool", BindingFlags.NonPublic);
            var pools = Array.CreateInstance(poolType, 3);
            for (int i = 0; i < pools.Length; i++)
            {
                var pool = Activator.CreateInstance(poolType);
                Set(pool, "m_DebugName", "Day " + (i + 1));
                Set(pool, "m_ItemRewardPool", new ItemReward[0]);
                // No item pool is given, so each day pays only its fallback coins: 10 on day 1, 20
                // on day 2 and 30 on day 3 (10 × (i + 1)).
                Set(pool, "m_EconomyFallback", new EconomyReward { Amount = 10 * (i + 1) });
                pools.SetValue(pool, i);
            }
            Add<DailyRewards>(rewards, ("m_DailyRewardPools", pools), ("m_BirthdayReward", new ItemReward()));
            var prizes = Resources.LoadAll<EconomyItemDefinition>("Uno/Data/EconomyItems").Select(item => new ItemReward { Item = item }).ToArray();
            // Spin costs rise 20, 40, 80. The reward pool is every EconomyItemDefinition under
            // Uno/Data/EconomyItems, each wrapped in an ItemReward, and is empty if none load.
            Add<PrizeZoneSpinner>(rewards, ("m_SpinCosts", new[] { 20, 40, 80 }), ("m_RewardPool", prizes));
            var previews = Resources.Load<PreviewDataManifest>("Uno/Data/Previews/Trophies").AllData;
            string[] trophies = { "TrophyCollector", "TumblyTowersTrophy", "Episode01Trophy", "Episode01Stars" };
            // Trophies are paired with previews by position, so the manifest needs at least four
            // entries, and the order of the trophies array decides which preview gets which
            // trophy.
            for (int i = 0; i < trophies.Length; i++) Set(previews[i], "_Item", Resources.Load<TrophyDefinition>("Uno/Data/Trophies/" + trophies[i]));
        }

        public static void Build()
        {
            // Sound groups are registered before any screen is built, so components created below
            // can refer to the group names at once.
            SoundGroups(1f, Scenes.MenuSounds);
            var root = Obj("FrontEnd");
            Obj("FrontEndInit", root.transform).AddComponent<FrontEndInit>();
            var camera = Obj("Main Camera", root.transform, new Vector3(0, 0.3f, -1.5f));
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // Menu input comes from player one's right-hand controller only.
            Add<Uno.InputManager>(Obj("InputManager 1", root.transform), ("PlayerIndex", TiltFive.PlayerIndex.One), ("ControllerIndex", TiltFive.ControllerIndex.Right));
            var events = Obj("EventSystem", root.transform);
            events.AddComponent<EventSystem>();
            events.AddComponent<StandaloneInputModule>();
            Add<DebugMenuOpener>(Obj("DebugMenuOpener", root.transform));
            foreach (var game in Resources.LoadAll<GameDefinition>("Uno/Data/Games/"))
            {
                // One instructions inset per shipped game, registered under the game's own data
                // path plus "Data/InstructionsInset". Its "Front" TextMeshPro child is where text
                // can go.
                var inset = Prefab(game.CodeName + "Inset");
                Obj("Front", inset.transform).AddComponent<TextMeshPro>();
                Resources.Register(game.DataPath + "Data/InstructionsInset", inset);
            }
            // Every trophy definition gets a model prefab named from its CodeName plus "Model",
            // written into its _TrophyPrefab field by name.
            foreach (var trophy in Resources.LoadAll<TrophyDefinition>("Uno/Data/Trophies"))
                Set(trophy, "_TrophyPrefab", Prefab(trophy.CodeName + "Model"));

            var screens = Obj("Screens", root.transform).transform;
            // The screens are created inactive under one "Screens" parent. Their order here only
            // sets sibling order; which screen shows is decided later through UIManager.
            MainMenu(screens);
            Notifications(screens);
            GameEvent(screens);
            DailyReward(screens);
            RewardPopUps(screens);
            FreePlay(screens);
            Episodes(screens);
            TrophyRoom(screens);
            ProfileSelect(screens);
            Pause(screens);
            Simple(screens);
            // MenuHost is added last, after every screen it finds by name already exists.
            Add<MenuHost>(Obj("Menu", root.transform));
        }

        private static AnimatorControllerAsset Controller(string name, params string[] states)
        {
            var c = new AnimatorControllerAsset(name);
            // Each listed state gets a 1s looping clip. Transitions, parameters and extra states
            // are added by the callers.
            foreach (var s in states) c.AddState(s, 1f, true);
            return c;
        }

        /// <summary>A page slide: the new page's contents are filled half way (the given events), and input comes
        /// back at its end (OnPageComplete).</summary>
        private static AnimatorControllerAsset PageController(string name, params AnimationEvent[] midway)
        {
            var c = Controller(name, "Idle");
            foreach (var side in new[] { "PageLeft", "PageRight" })
            {
                var events = new List<AnimationEvent>();
                // The given events are copied with their time replaced by 0.2, the middle of the
                // 0.4s slide. Only the function name and intParameter carry over, so the time
                // callers give (0) is ignored.
                foreach (var e in midway) events.Add(new AnimationEvent(0.2f, e.functionName) { intParameter = e.intParameter });
                // OnPageComplete fires at 0.4, the clip's end, after the midway refresh at 0.2.
                events.Add(Event(0.4f, "OnPageComplete"));
                c.AddState(side, Clip(side, 0.4f, events.ToArray()));
                // Each side is reached from any state by a trigger of the same name (PageLeft or
                // PageRight). After one full play (exit time 1) it returns to Idle.
                c.AddTransition(null, side).When(side);
                c.AddTransition(side, "Idle", exitTime: 1f);
            }
            return c;
        }

        /// <summary>A card that flips (its other side filled half way by RefreshSubMenu) and sits close up.</summary>
        private static AnimatorControllerAsset CardController()
        {
            var c = Controller("Card", "Front");
            // The 0.3s Flip fires RefreshSubMenu at 0.15s, so the card's other face is filled
            // while it is edge-on, then it returns to Front.
            c.AddState("Flip", Clip("Flip", 0.3f, Event(0.15f, "RefreshSubMenu")));
            c.AddTransition(null, "Flip").When("Flip");
            c.AddTransition("Flip", "Front", exitTime: 1f);
            // The two close-up bools are declared but drive no transition in this controller.
            c.AddParameter("IsCloseup", AnimatorControllerParameterType.Bool);
            c.AddParameter("IsCloseupSlow", AnimatorControllerParameterType.Bool);
            return c;
        }

        private static GameObject HostPrefab(string name)
        {
            var go = Prefab(name);
            var c = new AnimatorControllerAsset(name);
            // The int parameter State selects these by index: 0 Idle, 1 Wave, 2 Talk, 3 Point, 4
            // Laugh. Reordering the array changes what each value means.
            string[] states = { "Idle", "Wave", "Talk", "Point", "Laugh" };
            for (int i = 0; i < states.Length; i++)
            {
                c.AddState(states[i], 1f, true);
                // Each state is entered from any state when State equals its index. Setting
                // canTransitionToSelf to false keeps a state from restarting while State stays at
                // the same value.
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            Animator(go, c);
            // A Neck with a Head child is placed above the root as a fixed bone chain. The gaze
            // controller is given its own GazeTarget child.
            Obj("Head", Obj("Neck", go.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.05f, 0));
            Add<AnimationController>(go, ("m_dataname", "Uno/Data/Avatar/HostAnimation"));
            Add<CharacterController>(go, ("m_dataname", "Uno/Data/Avatar/Host"));
            Add<CharacterControllerGaze>(go, ("m_dataname", "Uno/Data/Avatar/HostGaze"), ("m_target", Obj("GazeTarget", go.transform).transform));
            // Every Behaviour on the host prefab is switched off, the Animator and all three
            // data-driven controllers included.
            foreach (var b in go.GetComponents<Behaviour>()) b.enabled = false;
            return go;
        }

        private static void MainMenu(Transform parent)
        {
            var go = Obj("MainMenuUI", parent, active: false);
            var buttons = Obj("Buttons", go.transform);
            Obj("Play", buttons.transform).AddComponent<BoxCollider>();
            // The ticker's render camera starts disabled; MainMenuUI is given it together with the
            // ticker label.
            var camera = Obj("TickerCamera", go.transform, active: false).AddComponent<Camera>();
            Add<HostSpawner>(go, ("m_HostSpawnLocation", Obj("HostSpot", go.transform).transform), ("m_HostPrefab", HostPrefab("Host")),
                ("m_CoHostSpawnLocation", Obj("CoHostSpot", go.transform).transform), ("m_CoHostPrefab", HostPrefab("CoHost")));
            // The menu graph's icon over the prizes, turned to the view; its pictures are under Resources "Textures".
            foreach (var name in new[] { "Gift", "Coins" }) Resources.Register("Textures/" + name, new Texture2D(8, 8) { name = name });
            // The prizes icon sits up and to the right of the menu with its own Standard material
            // named PrizesIcon, the material the texture event works on.
            var icon = Obj("PrizesIcon", go.transform, new Vector3(0.4f, 0.3f, 0));
            icon.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "PrizesIcon" };
            var iconAnimation = Controller("Icon", "Hidden");
            // Both SetTexture and PlaySound fire at the very start of the 0.3s Enter clip, so the
            // picture changes and the pop sound plays as the icon starts appearing.
            iconAnimation.AddState("Enter", Clip("Enter", 0.3f, Event(0f, "SetTexture"), Event(0f, "PlaySound")));
            iconAnimation.AddState("Shown", 1f, true);
            iconAnimation.AddState("Exit", 0.3f);
            iconAnimation.AddTransition(null, "Enter").When("Enter");
            iconAnimation.AddTransition("Enter", "Shown", exitTime: 1f);
            // Enter and Exit are both any-state triggers, so the icon can be sent out even while
            // it is still entering. Exit ends in Hidden.
            iconAnimation.AddTransition(null, "Exit").When("Exit");
            iconAnimation.AddTransition("Exit", "Hidden", exitTime: 1f);
            Animator(icon, iconAnimation);
            // The pop sound is loaded but does not play on awake; it waits for the Enter clip's
            // PlaySound event.
            var pop = icon.AddComponent<AudioSource>();
            pop.playOnAwake = false;
            pop.clip = new AudioClip("UI_IconPop", 0.3f);
            icon.AddComponent<Icon>();
            // Banter starts 3s after the menu shows, then repeats at random gaps between 8s and
            // 12s from the Host_Banter group.
            Add<MainMenuUI>(go, ("m_MainMenuButtonHolder", buttons), ("m_NumberPlayersButtonHolder", Obj("NumberPlayers", go.transform, active: false)),
                ("m_PrizesButtonHolder", Prizes(go.transform)), ("m_AvatarSpawnLocation", Obj("AvatarSpot", go.transform).transform),
                ("m_AvatarPrefab", Prefab("MenuAvatar")), ("m_TickerLabel", Label("Ticker", go.transform)), ("m_TickerRenderCamera", camera),
                ("m_banterSoundGroup", "Host_Banter"), ("m_timeFirstBanter", 3f), ("m_minTimeBetweenBanter", 8f), ("m_maxTimeBetweenBanter", 12f));
        }

        /// <summary>The main menu's prizes: a gear cell for each item a spin deals.</summary>
        private static GameObject Prizes(Transform parent)
        {
            var go = Obj("Prizes", parent, active: false);
            // The gear count follows PrizeZoneSpinner.kNumberOfItemsPerSpin. Gears are spaced 0.2
            // apart from x = -0.2, so three gears sit at -0.2, 0 and 0.2.
            for (int i = 0; i < PrizeZoneSpinner.kNumberOfItemsPerSpin; i++)
            {
                var gear = Obj("Gear " + (i + 1), go.transform, new Vector3(-0.2f + 0.2f * i, -0.2f, 0));
                Add<PrizeZoneGearCell>(gear, ("m_ItemLabel", Label("Item", gear.transform)));
            }
            return go;
        }

        private static void Notifications(Transform parent)
        {
            var go = Obj("NotificationUI", parent, active: false);
            Add<NotificationUI>(go, ("m_notificationLabel", Label("Notification", go.transform)));
        }

        private static GameLeaderboard Leaderboard(GameObject go, int rows)
        {
            // One row per leaderboard place. Each row has Place, Name and Score labels, and the
            // rows are handed to GameLeaderboard in top-to-bottom order.
            var cells = new LeaderboardCell[rows];
            for (int i = 0; i < rows; i++)
            {
                var row = Obj("Row " + (i + 1), go.transform);
                cells[i] = Add<LeaderboardCell>(row, ("Place", Label("Place", row.transform)), ("Name", Label("Name", row.transform)), ("Score", Label("Score", row.transform)));
            }
            return Add<GameLeaderboard>(go, ("m_TitleText", Label("Title", go.transform)), ("m_LeaderboardCells", cells));
        }

        private static void GameEvent(Transform parent)
        {
            var go = Obj("GameEventUI", parent, active: false);
            var c = Controller("GameEvent", "Info");
            // The 0.3s MoreInfo clip fills the info page at its midpoint (0.15s), then returns to
            // Info.
            c.AddState("MoreInfo", Clip("MoreInfo", 0.3f, Event(0.15f, "PopulateInfoPage")));
            c.AddTransition(null, "MoreInfo").When("MoreInfo");
            c.AddTransition("MoreInfo", "Info", exitTime: 1f);
            Animator(go, c);
            var board = Obj("Leaderboard", go.transform);
            // The coming-soon and ended markers start inactive; the three-row leaderboard is built
            // on its own child object.
            Add<GameEventUI>(go, ("m_CommingSoon", Obj("ComingSoon", go.transform, active: false)), ("m_EndedBanner", Obj("Ended", go.transform, active: false)),
                ("m_Screen", Screen("Screen", go.transform)), ("m_EventIcon", Screen("Icon", go.transform)), ("m_TimerText", Label("Timer", go.transform)),
                ("m_ComingSoonText", Label("ComingSoonText", go.transform)), ("m_ScoreText", Label("Best", go.transform)),
                ("m_ActivePanel", Obj("Active", go.transform)), ("m_InfoOnlyPanel", Obj("InfoOnly", go.transform)),
                ("m_InstructionInsetLocator", Obj("Inset", go.transform).transform), ("m_BannerLocator", Obj("Banner", go.transform).transform),
                ("m_LeaderBoard", Leaderboard(board, 3)));
        }

        private static DailyRewardCell RewardCell(string name, Transform parent)
        {
            // A reward cell starts inactive and holds gold, item and sale sub-cells. Each day
            // button gets an Earned and a Locked cell.
            var go = Obj(name, parent, active: false);
            var gold = Obj("Gold", go.transform);
            var item = Obj("Item", go.transform);
            return Add<DailyRewardCell>(go, ("m_GoldCell", Add<DailyRewardGoldCell>(gold, ("m_Value", Label("Value", gold.transform)))),
                ("m_ItemCell", Add<DailyRewardItemCell>(item, ("_DisplayName", Label("Name", item.transform)))), ("m_SaleCell", Obj("Sale", go.transform).AddComponent<DailyRewardSaleCell>()));
        }

        private static void DailyReward(Transform parent)
        {
            var go = Obj("DailyRewardUI", parent, active: false);
            var vfx = Obj("SelectionVFX", go.transform).AddComponent<ParticleSystem>();
            // Three days, the same count as the three reward pools in AddFrontEndRewards; changing
            // one without the other puts the streak and its pools out of step.
            var days = new DailyRewardUI.Data[3];
            for (int i = 0; i < days.Length; i++)
            {
                var day = Obj("Day " + (i + 1), go.transform, new Vector3(-0.2f + 0.2f * i, 0, 0));
                // Each day has its own controller: Idle until the Selected trigger, then a looping
                // Selected with no way back in this controller.
                var selected = Controller("Day", "Idle");
                selected.AddState("Selected", 1f, true);
                selected.AddTransition(null, "Selected").When("Selected");
                Animator(day, selected);
                var button = Add<DailyRewardButton>(day, ("m_Earned", RewardCell("Earned", day.transform)), ("m_Locked", RewardCell("Locked", day.transform)));
                days[i] = new DailyRewardUI.Data();
                // The per-day message and button are written into private fields of each Data
                // entry by name, because the entries are built here rather than serialized.
                Set(days[i], "_RewardMessage", "Day " + (i + 1) + " of your streak: coins!");
                Set(days[i], "_DailyRewardButton", button);
            }
            go.AddComponent<UICellImageLoader>();
            Add<DailyRewardUI>(go, ("m_MessageTextLabel", Label("Message", go.transform)), ("m_SelectionVFX", vfx), ("m_DailyRewardDuration", 2f),
                ("m_BirthdayUIText", "Happy birthday!"), ("m_Dailyrewards", days));
        }

        internal static void RewardPopUps(Transform parent)
        {
            var go = Obj("RewardPopUpUI", parent, active: false);
            // Show loops. The Exit trigger plays a 0.3s clip from any state and then lands back on
            // Show.
            var c = Controller("RewardPopUp", "Show");
            c.AddState("Exit", 0.3f);
            c.AddTransition(null, "Exit").When("Exit");
            c.AddTransition("Exit", "Show", exitTime: 1f);
            Animator(go, c);
            go.AddComponent<UICellImageLoader>();
            var cells = new RewardPopUpCell[2];
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = Obj("PopUp " + (i + 1), go.transform);
                // Item and economy sub-cells both start inactive inside each pop-up cell; which
                // one appears depends on the reward.
                var item = Obj("Item", cell.transform, active: false);
                var cost = Obj("Cost", item.transform);
                var itemPopUp = Add<ItemRewardPopUp>(item, ("m_DisplayName", Label("Name", item.transform)), ("m_NewStar", Obj("New", item.transform)),
                    ("m_Purchasable", Add<ItemRewardPopUpCost>(cost, ("_Cost", Label("Price", cost.transform)))), ("m_Icon", Screen("Icon", item.transform)));
                // Each item pop-up gets a distinct index (0 and 1) to use with the
                // UICellImageLoader added to the same screen.
                itemPopUp.CellImageLoaderIndex = i;
                var coins = Obj("Economy", cell.transform, active: false);
                cells[i] = Add<RewardPopUpCell>(cell, ("m_ItemEarned", itemPopUp),
                    ("m_EconomyEarned", Add<EconomyRewardPopUp>(coins, ("_Amount", Label("Amount", coins.transform)))));
            }
            Add<RewardPopUpUI>(go, ("m_PopUpDuration", 2f), ("m_RewardPopUpCells", cells));
        }

        private static GameObject Dots(GameObject screen, out GameObject left, out GameObject right)
        {
            var dots = Obj("Pages", screen.transform);
            left = Obj("LeftArrow", screen.transform);
            right = Obj("RightArrow", screen.transform);
            // The page indicator goes on the screen object itself. The arrows are passed out so
            // FreePlay and Episodes can also hand them to their own UI; TrophyRoom discards them.
            Add<PageIndicator>(screen, ("m_PageIndicator", Obj("Dot", dots.transform)), ("m_FilledPageIndicator", Obj("CurrentDot", dots.transform)),
                ("m_LeftArrow", left), ("m_RightArrow", right));
            return dots;
        }

        private static void FreePlay(Transform parent)
        {
            var go = Obj("FreePlayUI", parent, active: false);
            Dots(go, out var left, out var right);
            go.AddComponent<UICellImageLoader>();
            var refresh = new AnimationEvent[FreePlayCells];
            // The intParameter names the cell to refresh (0 to 5). PageController re-times these
            // to its midpoint, so the 0 here is not used.
            for (int i = 0; i < refresh.Length; i++) refresh[i] = new AnimationEvent(0, "RefreshCell") { intParameter = i };
            Animator(go, PageController("FreePlayPages", refresh));
            // A local builder, used for the six grid cells and for the extra event cell placed to
            // the right at (0.6, 0). Each card sits under an anchor so the anchor can animate
            // separately.
            FreePlayCell Cell(string name, Vector3 at)
            {
                var anchor = Obj(name, go.transform, at);
                var cell = Obj("Card", anchor.transform);
                Animator(cell, CardController());
                return Add<FreePlayCell>(cell, ("m_GameImage", Screen("Image", cell.transform)), ("m_NewMarker", Obj("New", cell.transform, active: false)),
                    ("m_InstructionSpawnPoint", Obj("Instructions", cell.transform, active: false).transform), ("m_PurchaseOverlay", Overlay("Price", cell.transform)),
                    ("m_LockedOverlay", Overlay("Locked", cell.transform)), ("m_ScreenLoadingObject", Obj("Loading", cell.transform)),
                    ("m_Leaderboard", Leaderboard(Obj("Leaderboard", cell.transform, active: false), 3)));
            }
            var cells = new FreePlayCell[FreePlayCells];
            for (int i = 0; i < cells.Length; i++)
            {
                // Positions for a 3-column grid. For example, i = 4 gives column 1 and row 1, so x
                // = -0.3 + 0.3 = 0 and y = 0.2 - 0.3 = -0.1.
                cells[i] = Cell("Cell " + (i + 1), new Vector3(-0.3f + 0.3f * (i % 3), 0.2f - 0.3f * (i / 3), 0));
                // Each card's holder deals it in as the screen opens, one after another, refreshing it on the way.
                var holder = cells[i].transform.parent.gameObject;
                var deal = new AnimatorControllerAsset("CellDeal");
                // The deal clip is 0.05s longer per cell and its refresh fires 0.05s later. Cell 0
                // refreshes at 0.1s of a 0.2s clip and cell 5 at 0.35s of 0.45s, so the event
                // always comes before the clip ends.
                deal.AddState("Deal", Clip("Deal", 0.2f + 0.05f * i, new AnimationEvent(0.1f + 0.05f * i, "RefreshCell") { intParameter = i }));
                deal.AddState("Idle", 1f, true);
                // Deal has no transition into it, only out to Idle after one full play.
                deal.AddTransition("Deal", "Idle", exitTime: 1f);
                Animator(holder, deal);
                holder.AddComponent<FreePlayButtonHolder>();
            }
            var prompt = Obj("Prompt", go.transform);
            var toggle = Obj("TogglePrompt", prompt.transform, active: false);
            // The toggle prompt's picture of the button that flips a card (button 2); a texture per button, in enum order.
            string[] buttons = { "Trigger", "ButtonA", "ButtonB", "ButtonX", "ButtonY", "Button1", "Button2" };
            var button = Obj("ButtonIcon", toggle.transform);
            button.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "ButtonIcon" };
            // BUTTON_2 selects one entry of the textures array, so the array must keep the enum's
            // order and length for the right picture to show.
            Add<GameDisplayImage>(button, ("m_startOnAwake", true), ("m_image", GameDisplayImage.eImage.BUTTON_2),
                ("m_textures", buttons.Select(b => (Texture)new Texture2D(8, 8) { name = b }).ToArray()));
            // Beside it the help's picture of a stick gesture (left/right pages the cards): a placeholder per gesture, in
            // enum order, each blank art named for it.
            Add<GameDisplayHelp>(Obj("GestureIcon", toggle.transform), ("m_help", GameDisplayHelp.eHelp.THUMBSTICK_LEFTRIGHT),
                ("m_helpGameObjects", Enum.GetNames(typeof(GameDisplayHelp.eHelp)).Select(h =>
                {
                    // One prefab per eHelp name, built from Enum.GetNames, so the list matches the
                    // enum in order and count. Each gets a Screen child whose texture is named
                    // after the gesture.
                    var art = Prefab(h);
                    // sharedMaterial here is the material Screen just assigned, so the gesture
                    // texture lands on that art's own material.
                    Screen("Art", art.transform).sharedMaterial.mainTexture = new Texture2D(8, 8) { name = h };
                    return art;
                }).ToArray()));
            var play = Obj("PlayPrompt", prompt.transform, active: false);
            // FreePlayUI is given the six grid cells and the event cell separately, along with the
            // close-up target 0.3 toward the viewer and the two prompt heights (-0.5 and -0.3).
            Add<FreePlayUI>(go, ("m_FreePlayCells", cells), ("m_FreePlayEventCell", Cell("EventCell", new Vector3(0.6f, 0, 0))),
                ("m_ShowTweenTarget", Obj("CloseUp", go.transform, new Vector3(0, 0, -0.3f)).transform), ("m_LeftArrow", left), ("m_RightArrow", right),
                ("m_PromptTransform", prompt.transform), ("m_PromptLowerPosition", Obj("PromptLow", go.transform, new Vector3(0, -0.5f, 0)).transform),
                ("m_PrompUpperPosition", Obj("PromptHigh", go.transform, new Vector3(0, -0.3f, 0)).transform), ("m_TogglePrompt", toggle),
                ("m_GameTitleLabel", Label("Title", go.transform)), ("m_PlayPromptLabel", Label("PlayLabel", play.transform)),
                ("m_TogglePromptLabel", Label("ToggleLabel", toggle.transform)), ("m_EconomyLabel", Label("Coins", go.transform)),
                ("m_buttonSelectSound", "UI_Select"), ("m_buttonPressSound", "UI_Press"), ("m_buttonFlipSound", "UI_Flip"),
                ("m_buttonPurchasedSound", "UI_Purchased"), ("m_buttonFailedSound", "UI_Failed"));
        }

        private static void Episodes(Transform parent)
        {
            var go = Obj("EpisodeUI", parent, active: false);
            Dots(go, out var left, out var right);
            go.AddComponent<UICellImageLoader>();
            // Unlike free play, episode pages refresh all cells with one RefreshCells event at the
            // slide's midpoint.
            Animator(go, PageController("EpisodePages", new AnimationEvent(0, "RefreshCells")));
            var cells = new EpisodeCell[EpisodeCells];
            for (int i = 0; i < cells.Length; i++)
            {
                // A 4-column grid with 0.2 spacing. For example, i = 5 gives column 1 and row 1,
                // so x = -0.1 and y = -0.1.
                var anchor = Obj("Cell " + (i + 1), go.transform, new Vector3(-0.3f + 0.2f * (i % 4), 0.2f - 0.3f * (i / 4), 0));
                var cell = Obj("Card", anchor.transform);
                Animator(cell, CardController());
                // Each card's description object starts hidden, and its TextMeshPro is passed on
                // as the instructions label.
                var instructions = Obj("Description", cell.transform, active: false);
                cells[i] = Add<EpisodeCell>(cell, ("m_EpisodeImage", Screen("Image", cell.transform)), ("m_NewMarker", Obj("New", cell.transform, active: false)),
                    ("m_PurchaseOverlay", Overlay("Price", cell.transform)), ("m_LockedOverlay", Overlay("Locked", cell.transform)),
                    ("m_ScreenLoadingObject", Obj("Loading", cell.transform)), ("m_InstructionsObject", instructions),
                    ("m_InstructionsLabel", instructions.AddComponent<TextMeshPro>()));
            }
            var prompt = Obj("Prompt", go.transform);
            var toggle = Obj("TogglePrompt", prompt.transform, active: false);
            var play = Obj("PlayPrompt", prompt.transform, active: false);
            Add<EpisodeUI>(go, ("m_episodeCells", cells), ("m_showTweenTarget", Obj("CloseUp", go.transform, new Vector3(0, 0, -0.3f)).transform),
                ("m_showTweenDuration", 0.4f), ("m_totalEconomyLabel", Label("Coins", go.transform)), ("m_LeftArrow", left), ("m_RightArrow", right),
                ("m_PromptTransform", prompt.transform), ("m_PromptLowerPosition", Obj("PromptLow", go.transform).transform),
                ("m_PrompUpperPosition", Obj("PromptHigh", go.transform).transform), ("m_TogglePromptLabel", Label("ToggleLabel", toggle.transform)),
                ("m_PlayPromptLabel", Label("PlayLabel", play.transform)));
        }

        private static void TrophyRoom(Transform parent)
        {
            var go = Obj("TrophyRoomUI", parent, active: false);
            // Both arrows are discarded; TrophyRoomUI takes none, and only the page dots are used.
            Dots(go, out _, out _);
            go.AddComponent<UICellImageLoader>();
            Animator(go, PageController("TrophyPages", new AnimationEvent(0, "RefreshTrophies")));
            var buttons = new TrophyButton[TrophyCells];
            for (int i = 0; i < buttons.Length; i++)
            {
                var b = Obj("Trophy " + (i + 1), go.transform, new Vector3(-0.2f + 0.2f * i, 0, 0));
                buttons[i] = Add<TrophyButton>(b, ("m_NewIndicator", Obj("New", b.transform, active: false)), ("m_LockedIndicator", Obj("Lock", b.transform, active: false)),
                    ("m_TrophyName", Label("Name", b.transform)), ("m_TrophyImage", Obj("Image", b.transform).AddComponent<Image>()));
            }
            // The locked-trophy prefab and the empty-slot message are for trophies that cannot be
            // shown; the real model is spawned at the Pedestal.
            Add<TrophyRoomUI>(go, ("m_TrophyButtons", buttons), ("m_TrophyDescriptionText", Label("Description", go.transform)),
                ("m_TrophySpawnLocation", Obj("Pedestal", go.transform).transform), ("m_LockedTrophyPrefab", Prefab("LockedTrophy")),
                ("m_NoTrophyMessage", "No trophy here yet"));
        }

        /// <summary>An avatar's customize controller, with the eyes, mouth, sleeves and outfits it swaps.</summary>
        internal static void CustomizableAvatar(GameObject avatar)
        {
            var shader = new AvatarShaderController();
            // Field names map to child object names by dropping the "m_" prefix, so "m_leftEye"
            // becomes a "leftEye" object carrying the MeshRenderer.
            foreach (var part in new[] { "m_leftEye", "m_rightEye", "m_mouth" })
                Set(shader, part, Obj(part.Substring(2), avatar.transform).AddComponent<MeshRenderer>());
            Add<AvatarCustomizeController>(avatar, ("m_shaderCtrl", shader), ("m_sleeveless", Obj("Sleeveless", avatar.transform).transform),
                ("m_shortSleeves", Obj("ShortSleeves", avatar.transform).transform), ("m_longSleeves", Obj("LongSleeves", avatar.transform).transform),
                ("m_shirt", Obj("Shirt", avatar.transform).transform), ("m_dress", Obj("Dress", avatar.transform).transform),
                ("m_manFace", new Texture2D(8, 8) { name = "ManFace" }), ("m_womanFace", new Texture2D(8, 8) { name = "WomanFace" }));
        }

        private static void ProfileSelect(Transform parent)
        {
            var go = Obj("ProfileSelectUI", parent, active: false);
            var avatar = Prefab("ProfileAvatar");
            // The avatar prefab gets the customize controller before the cell prefab refers to it,
            // because the cell stores the AvatarCustomizeController component, not the object.
            CustomizableAvatar(avatar);
            var cell = Prefab("ProfileCell");
            var newLabel = Label("NewAvatar", cell.transform, "New");
            // The "New" label is created with its text and then hidden, so only cells for new
            // avatars need to turn it on.
            newLabel.gameObject.SetActive(false);
            Add<ProfileSelectCell>(cell, ("m_SelectedPlayerMark", Obj("Selected", cell.transform, active: false)), ("m_PlayerNameLabel", Label("Name", cell.transform)),
                ("m_AvatarPrefab", avatar.GetComponent<AvatarCustomizeController>()), ("m_AvatarSpawnLocation", Obj("AvatarSpot", cell.transform).transform),
                ("m_NewAvatarLabel", newLabel));
            // Cells are spawned from the prefab into two rows, created avatars at y = 0.2 and
            // generic ones at y = -0.2, spaced by a cell width of 0.2.
            Add<ProfileSelectUI>(go, ("m_ProfileSelectCellPrefab", cell.GetComponent<ProfileSelectCell>()),
                ("m_CreatedAvatarsRowSpawnLocation", Obj("CreatedRow", go.transform, new Vector3(0, 0.2f, 0)).transform),
                ("m_GenericAvatarsRowSpawnLocation", Obj("GenericRow", go.transform, new Vector3(0, -0.2f, 0)).transform), ("m_CellWidth", 0.2f),
                ("m_PlayerFloorLit", Obj("PlayerFloor", go.transform)), ("m_GuestFloorLit", Obj("GuestFloor", go.transform)));
        }

        private static void Pause(Transform parent)
        {
            var go = Obj("PauseUI", parent, active: false);
            Animator(go, Controller("Pause", "PauseIdle"));
            var pause = go.AddComponent<PauseUI>();
            Slider Bar(string name, Action<float> changed)
            {
                var s = Obj(name, go.transform).AddComponent<Slider>();
                // The lambda adapts the plain Action<float> to the slider's event, so each slider
                // forwards its new value to the matching PauseUI handler.
                s.onValueChanged.AddListener(v => changed(v));
                return s;
            }
            var effects = Bar("EffectsSlider", pause.OnEffectsSliderChanged);
            // The effects slider is both the first control selected in the options and the effects
            // volume slider.
            Set(pause, "m_optionsInitialSelected", effects);
            Set(pause, "m_effectsSlider", effects);
            Set(pause, "m_voiceSlider", Bar("VoiceSlider", pause.OnVoiceSliderChanged));
            Set(pause, "m_musicSlider", Bar("MusicSlider", pause.OnMusicSliderChanged));
        }

        /// <summary>The screens that only show what they are given: loading tips, a leaderboard, instructions,
        /// help text and the debug menu.</summary>
        private static void Simple(Transform parent)
        {
            var load = Obj("LoadScreenUI", parent, active: false);
            Add<LoadScreenUI>(load, ("m_textMeshPro", Obj("Tip", load.transform).AddComponent<TextMeshPro>()),
                ("m_text", new[] { "Tip: hold the trigger to charge", "Tip: button 2 flips a card", "Tip: trophies live in the trophy room" }));
            var board = Obj("LeaderboardUI", parent, active: false);
            // The leaderboard screen gets five rows, unlike the three-row boards in the game event
            // and free play cells.
            Leaderboard(board, 5);
            Add<LeaderboardUI>(board, ("m_PromptText", Label("Prompt", board.transform)));
            Obj("InstructionsUI", parent, active: false).AddComponent<TextMesh>().gameObject.AddComponent<InstructionsUI>();
            var help = Obj("HelpText", parent, active: false);
            help.AddComponent<TextMeshPro>();
            // Help text clears itself 4s after being shown.
            Add<HelpText>(help, ("m_ClearOnDelay", true), ("m_Delay", 4f));
            var debug = Obj("DebugMenuUI", parent, active: false);
            Add<DebugMenuUI>(debug, ("m_addMoneyLabel", Label("AddMoney", debug.transform)), ("m_LoginDate", Label("LoginDate", debug.transform)));
        }
    }

    /// <summary>The front end's menu graph (the part absent from the project): opens a screen through the menu
    /// framework with the parameter it reads (the profile's index, the player, a game id or a text), presses the
    /// screen's buttons ("Name" or "Name:index"), moves a slider ("Name:value") and goes back.</summary>
    public class MenuHost : MonoBehaviour
    {
        /// <summary>
        /// Read fresh on every use from GameDirector, so the host always acts on the director's
        /// current player.
        /// </summary>
        private static GamePlayer Player { get { return GameDirector.Instance.player; } }

        /// <summary>
        /// The profile's index in PlayerManager, used as the parameter for the screens that page a
        /// profile's content.
        /// </summary>
        private static int ProfileIndex { get { return PlayerManager.Instance.GetIndexOfGamePlayer(Player); } }

        public void Open(string screen)
        {
            object parameter = null;
            switch (screen)
            {
                // Profile screens get an int index, the daily reward and debug screens get the
                // GamePlayer, and the text screens get a string. Any other screen opens with null.
                case "FreePlayUI": case "EpisodeUI": case "TrophyRoomUI": case "ProfileSelectUI": parameter = ProfileIndex; break;
                case "DailyRewardUI": case "DebugMenuUI": parameter = Player; break;
                case "LeaderboardUI": parameter = "TargetShooting"; break;
                case "InstructionsUI": parameter = "Aim with the wand, pull the trigger"; break;
                case "HelpText": parameter = "Press button 2 to flip a card"; break;
            }
            // UIManager.Show reports failure by returning false; the host only logs it and does
            // not throw.
            if (!UIManager.Show(screen, parameter)) print("No screen " + screen);
        }

        /// <summary>A notification queued for the profile, as the game's backend queues them ('_' for a space).</summary>
        public void Notify(string text)
        {
            // The notification is appended to the player's pending list, so several queued calls
            // stack in order. For example, "Daily_gift" is stored as "Daily gift".
            Player.data.pendingNotifications.Add(text.Replace('_', ' '));
        }

        /// <summary>The prizes' daily reward button: shows the streak without giving anything.</summary>
        public void Prizes()
        {
            // The static flag is set before Open, so it is already set when the daily reward
            // screen is shown. It stays set for later openings too, since nothing here clears it.
            DailyRewardUI.IsShowOnly = true;
            Open("DailyRewardUI");
        }

        /// <summary>The prizes' prize zone (its screen's script is absent from the project): only what the spinner answers,
        /// the cost of the profile's next spin, whether a spin is available, and the items it draws on the gear cells.</summary>
        public void PrizeZone()
        {
            // GameObject.Find only sees active objects, so the main menu must already be showing.
            // Transform.Find does reach the inactive Prizes child, which is then turned on.
            var prizes = GameObject.Find("MainMenuUI").transform.Find("Prizes");
            prizes.gameObject.SetActive(true);
            var spinner = GlobalRewardMaster.Current.GetComponent<PrizeZoneSpinner>();
            // The cost is looked up by the player's stored spin index, so with costs 20, 40 and 80
            // a player at index 1 is quoted 40.
            print("Prize zone: the next spin costs " + spinner.GetSpinCost(Player.data.m_SpinIndex) + ", available: " + spinner.IsSpinAvailable(Player) + ", coins: " + Player.totalEconomy);
            var items = spinner.GetSpinItemsForPlayer(Player);
            var cells = prizes.GetComponentsInChildren<PrizeZoneGearCell>();
            // Labels are filled by position. If a spin returns fewer items than there are gear
            // cells, the extra cells are cleared to an empty string.
            for (int i = 0; i < cells.Length; i++) cells[i].m_ItemLabel.text = i < items.Count ? items[i].Item.DisplayName : "";
        }

        public void Press(string button)
        {
            var parts = button.Split(':');
            // "Name:index" splits into the button name and an int parameter: "Play:2" presses Play
            // with 2, and "Play" presses it with null. A non-numeric index makes int.Parse throw.
            object parameter = parts.Length > 1 ? int.Parse(parts[1]) : null;
            if (!UIManager.PressButton(parts[0], parameter)) print("No screen takes " + parts[0]);
        }

        public void Slide(string slider)
        {
            var parts = slider.Split(':');
            // Expects "Name:value". The value is parsed with the invariant culture, so "0.5" reads
            // the same on any locale. Setting value fires the slider's change listeners, such as
            // the pause volume handlers.
            GameObject.Find(parts[0]).GetComponent<Slider>().value = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Back: the top screen closes; leaving the pause screen lets time run again.</summary>
        public void Back()
        {
            // The current screen is read before Close, so the pause check looks at the screen that
            // just closed.
            var screen = UIManager.Current;
            UIManager.Close();
            // Only closing the pause screen resets the time scale to 1; closing any other screen
            // leaves it as it was.
            if (screen != null && screen.GetComponent<PauseUI>() != null) Time.timeScale = 1f;
        }

        /// <summary>Shows what a screen holds: its texts that are showing.</summary>
        public void Show(string screen)
        {
            var lines = new List<string>();
            foreach (var t in GameObject.Find(screen).GetComponentsInChildren<TMP_Text>())
                if (!string.IsNullOrEmpty(t.text)) lines.Add(t.transform.parent.name + "/" + t.name + "=" + t.text);
            foreach (var r in GameObject.Find(screen).GetComponentsInChildren<MeshRenderer>())
                if (r.sharedMaterial != null && r.sharedMaterial.mainTexture != null) lines.Add(r.transform.parent.parent.name + " image=" + r.sharedMaterial.mainTexture.name);
            print(screen + ": " + string.Join(", ", lines));
        }
    }
}
