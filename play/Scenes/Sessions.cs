// Sessions, results and rewards: the session managers on the globals (profiles, high scores, sequence steps, items
// with their merchandise and reward objects, the Game Director with its PlayMaker graph), the Sessions front-end
// screen that starts a free play or an episode (and buys an item), the GameResults screen after each game and the
// FreePlayResults screen after a multiplayer free play. The item, game, episode, trophy and step definitions are
// data under src/Resources/Uno/Data; what they point at (prices, reward objects) is linked here, as the editor does.
using System;
using System.Reflection;
using DarkTonic.MasterAudio;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;
using CharacterController = Uno.CharacterController;

namespace Play
{
    public static partial class Scenes
    {
        public const string FrontEndScene = "Sessions";

        /// <summary>The session managers and the Game Director's graph, added to the globals prefab (once).</summary>
        public static void AddSessionManagers(GameObject globals)
        {
            if (globals.GetComponent<GameDirector>() != null) return;
            globals.AddComponent<PlayerManager>();
            globals.AddComponent<GameScoreManager>();
            globals.AddComponent<SequenceStepManager>();
            var categories = ScriptableObject.CreateInstance<CustomizeCategories>();
            categories.m_Categories = new CustomizeCategories.Category[0];
            Add<OwnableItemManager>(globals, ("m_CustomizeCategories", categories), ("m_EpisodeLoadPath", "Uno/Data/Episodes"),
                ("m_TrophyLoadPath", "Uno/Data/Trophies"), ("m_EconomyItemPath", "Uno/Data/EconomyItems"),
                ("m_MerchandiseDataManifestPath", "Uno/Data/Merchandise"), ("m_PreviewDataManifestPath", "Uno/Data/Previews"),
                ("m_GlobalRewardObjects", GlobalRewardObjects()));
            globals.AddComponent<GameDirector>();
            globals.AddComponent<GameAnalytics>();
            globals.AddComponent<UnoPlayFabManager>();
            var options = typeof(UnoEventManager).GetNestedType("UnoDebugOptions", BindingFlags.NonPublic);
            Add<UnoEventManager>(globals, ("m_UnoDebugOptions", Activator.CreateInstance(options)));
            GameDirectorGraph(globals.AddComponent<PlayMakerFSM>().Fsm);
            globals.AddComponent<FSMGameEvents>();

            var merchandise = ScriptableObject.CreateInstance<MerchandiseDataManifest>();
            var price = new MerchandiseData();
            Set(price, "_Item", Resources.Load<GameDefinition>("Uno/Data/Games/StackAttack"));
            Set(price, "_Price", 30);
            Set(merchandise, "_MerchandiseData", new[] { price });
            Resources.Register("Uno/Data/Merchandise/Games", merchandise);
            foreach (var game in Resources.LoadAll<GameDefinition>("Uno/Data/Games"))
                Set(game, "_GameRewardObject", GameRewards(game));
            LinkEpisodeRewards();
        }

        /// <summary>The Game Director's graph: a free play or quick play starts a session, each step's scene is loaded
        /// (a player's turn at a game first logs the Director's player number, then the game's scoreboard, when its data
        /// names one, is loaded over the game; the results first log the game whose results they are), a GameOver
        /// (forwarded by FSMGameEvents) moves the session on after the ending plays, a replay re-activates the game for
        /// the next player, and the end saves the profiles and returns to the front end.</summary>
        private static void GameDirectorGraph(Fsm fsm)
        {
            fsm.Name = "GameDirector";
            foreach (var v in new[] { "GameName", "GamePath", "GameSceneName", "GameModeName", "GameScoreboardName", "GameOverName", "PlayerNum" })
                fsm.AddVariable(new FsmString(v));
            fsm.AddVariable(new FsmInt("PlayerCount"));
            fsm.AddState("Idle");
            fsm.AddState("FreePlay", new StartFreePlay { game = new FsmString("GameName"), players = new FsmInt("PlayerCount") });
            fsm.AddState("QuickPlay", new QuickPlayFsm());
            fsm.AddState("LoadStep", new GameDirectorVariables { gameObject = new FsmOwnerDefault(), fsmName = "" },
                new LoadLevel { levelName = new FsmString("GameSceneName") });
            fsm.AddState("Turn", new GameDirectorVariables { gameObject = new FsmOwnerDefault(), fsmName = "" },
                new GameDirectorPlayerNum { gameObject = new FsmOwnerDefault(), fsmName = "", variableString = new FsmString("PlayerNum") },
                new DebugLog { text = new FsmString("PlayerNum") }, new LoadLevel { levelName = new FsmString("GameSceneName") },
                new StringCompare { stringVariable = new FsmString("GameScoreboardName"), compareTo = "", equalEvent = FsmEvent.GetFsmEvent("NoScoreboard") },
                new LoadLevel { levelName = new FsmString("GameScoreboardName"), additive = true });
            fsm.AddState("Results", new GameDirectorVariables { gameObject = new FsmOwnerDefault(), fsmName = "" },
                new GameDirectorResultsGame { gameVariable = new FsmString("GameName"), gamePathVariable = new FsmString("GamePath") },
                new DebugLog { text = new FsmString("GameName") }, new LoadLevel { levelName = new FsmString("GameSceneName") });
            fsm.AddState("Playing");
            fsm.AddState("Ending", new Wait { time = 3f });
            fsm.AddState("Next", new SessionNext());
            fsm.AddState("Replay", new GameDirectorRestart());
            fsm.AddState("Done", new SaveProfiles(), new LoadLevel { levelName = FrontEndScene });
            fsm.AddGlobalTransition("FreePlay", "FreePlay");
            fsm.AddGlobalTransition("QuickPlay", "QuickPlay");
            fsm.AddTransition("FreePlay", "FINISHED", "Turn");
            fsm.AddTransition("QuickPlay", "FINISHED", "LoadStep");
            foreach (var load in new[] { "LoadStep", "Turn", "Results" }) fsm.AddTransition(load, "FINISHED", "Playing");
            fsm.AddTransition("Turn", "NoScoreboard", "Playing");
            fsm.AddTransition("Playing", "GameOver", "Ending");
            fsm.AddTransition("Ending", "FINISHED", "Next");
            fsm.AddTransition("Next", "FINISHED", "LoadStep");
            fsm.AddTransition("Next", "Turn", "Turn");
            fsm.AddTransition("Next", "Results", "Results");
            fsm.AddTransition("Next", "Replay", "Replay");
            fsm.AddTransition("Next", "Done", "Done");
            fsm.AddTransition("Replay", "FINISHED", "Turn");
            fsm.AddTransition("Done", "FINISHED", "Idle");
        }

        private static ItemReward Item(string path)
        {
            var reward = new ItemReward();
            reward.Item = Resources.Load<TrophyDefinition>(path);
            return reward;
        }

        private static EconomyReward Coins(int amount) { return new EconomyReward { Amount = amount }; }

        /// <summary>One tier of a reward rule (its nested tier class, or the given type itself): the tier's thresholds and
        /// the trophy it grants, as a one-element array of that type.</summary>
        private static Array Tier(Type owner, string nested, string trophy, params (string field, object value)[] fields)
        {
            var tierType = nested == null ? owner : owner.GetNestedType(nested, BindingFlags.NonPublic);
            var tier = Activator.CreateInstance(tierType);
            foreach (var (field, value) in fields) Set(tier, field, value);
            Set(tier, "m_Rewards", Trophy(trophy));
            var tiers = Array.CreateInstance(tierType, 1);
            tiers.SetValue(tier, 0);
            return tiers;
        }

        private static ItemReward[] Trophy(string name) { return new[] { Item("Uno/Data/Trophies/" + name) }; }

        /// <summary>A game's reward object, as its prefab holds it: coins per star (the amounts its score goals show) and
        /// the trophy rules on the games whose signals they listen to.</summary>
        private static GameObject GameRewards(GameDefinition game)
        {
            var go = Prefab(game.CodeName + "Rewards");
            Add<GameRewardMaster>(go, ("_GameDefinition", game));
            var goals = game.ScoreMeterGoalData;
            Add<StarsInGameReward>(go, ("m_PlayedInEpisodeReward", new ItemReward()),
                ("m_1StarFreeplayReward", Coins(goals[0].reward)), ("m_2StarFreeplayReward", Coins(goals[1].reward)), ("m_3StarFreeplayReward", Coins(goals[2].reward)), ("m_3StarFreeplayItemRewards", new ItemReward[0]),
                ("m_1StarEpisodeReward", Coins(goals[0].reward)), ("m_2StarEpisodeReward", Coins(goals[1].reward)), ("m_3StarEpisodeReward", Coins(goals[2].reward)), ("m_3StarEpisodeItemRewards", new ItemReward[0]));
            switch (game.CodeName)
            {
                case "TargetShooting":
                    Add<Score_Reward>(go, ("requirements", Tier(typeof(Score_Reward), "ScoreRequirement", "TumblyTowersTrophy", ("Score_Requirement", 1000))));
                    Add<NoPenaltyReward>(go, ("m_rewards", Trophy("NoPenaltyRun")), ("m_targetScore", 500));
                    break;
                case "Chopper":
                    Add<ComboReward>(go, ("m_rewards", Trophy("ChopperCombo")), ("m_targetCombo", 3));
                    break;
                case "Golf":
                    Add<Uno.Golf.GolfTrophy>(go, ("m_earnedGolfReward", Trophy("HoleInOneStreak")));
                    break;
                case "CopterCapture":
                    Add<ChainReactionTrophy>(go, ("m_ZombiesToExplode", 3), ("m_earnedLaunchReward", Trophy("ChainReaction")));
                    break;
                case "TheDrop":
                    Add<Uno.TheDrop.Trophy_Tracker>(go, ("TrophyRequirment", 1), ("Rewards", Trophy("TheDropBullseye")));
                    break;
                case "SpaceFling":
                    Add<PutARingOnItTrophy>(go, ("m_RingsToPickupForReward", 1), ("m_earnedLaunchReward", new[] { new ItemReward() }));
                    break;
            }
            return go;
        }

        /// <summary>The scene-wide rewards: the Trophy Collector trophy for the first trophy won, and a trophy each for 40
        /// coins, a customized avatar, a star in two games, a first purchase and a two-player game.</summary>
        private static GameObject GlobalRewardObjects()
        {
            var go = Prefab("GlobalRewards");
            go.AddComponent<GlobalRewardMaster>();
            Add<TrophyCountRewards>(go, ("m_TrophyCountRewards", Tier(typeof(TrophyCountRewards), "TrophyCountReward", "TrophyCollector", ("m_TrophiesRequired", 1))));
            Add<AccumulateGoldRewards>(go, ("m_EconomyGoals", Tier(typeof(AccumulateGoldRewards), "EconomyGoal", "GoldHoarder", ("m_GoalAmount", 40))));
            Add<AllCategoriesCustomizedReward>(go, ("m_Rewards", Trophy("Fashionista")));
            Add<GamesCompletedRewards>(go, ("m_GameCompleted", Tier(typeof(GamesCompletedData), null, "StarPlayer", ("m_RequiredStarCount", 1), ("m_RequiredGameCount", 2))));
            Add<ItemsPurchasedRewards>(go, ("m_Data", Tier(typeof(ItemsPurchasedRewards), "Data", "FirstPurchase", ("m_RequiredItemsPurchasedCount", 1))));
            Add<MultiPlayerGamePlayedRewards>(go, ("m_Data", Tier(typeof(MultiPlayerGamePlayedRewards), "Data", "PartyGame", ("m_RequiredPlayerCount", 2))));
            return go;
        }

        /// <summary>The front-end screen that starts sessions: its menu stands in for the free-play and shop cards.</summary>
        [Scene(FrontEndScene)]
        public static void Sessions()
        {
            var root = Obj("Sessions");
            Add<SceneCore>(Obj("SceneCore", root.transform), ("m_gameName", "Sessions"));
            Obj("Title", root.transform).AddComponent<TextMeshPro>().text = "Free play, episodes and the shop";
            Add<SessionsMenu>(Obj("Menu", root.transform), ("status", Obj("Status", root.transform).AddComponent<TextMeshPro>()));
        }

        private static readonly string[] ResultsSounds =
        {
            "SFX_StarRise", "SFX_Coins", "SFX_HighScore", "SFX_StarGoal", "AU_Boo", "AU_Clap", "AU_Cheer",
            "Host_Results_0Star", "Host_Results_1Star", "Host_Results_2Star", "Host_Results_3Star",
        };

        private static AnimatorControllerAsset AvatarController(params string[] states)
        {
            var c = new AnimatorControllerAsset("ResultsAvatar");
            for (int i = 0; i < states.Length; i++)
            {
                c.AddState(states[i], 1f, true);
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            return c;
        }

        /// <summary>An avatar whose CharacterController plays the results' reactions.</summary>
        private static GameObject ResultsAvatar(GameObject go)
        {
            Animator(go, AvatarController("Idle", "Fail", "Celebrate1Star", "Celebrate2Star", "Celebrate3Star"));
            Add<AnimationController>(go, ("m_dataname", "Uno/Data/Results/AvatarAnimation"));
            Add<CharacterController>(go, ("m_dataname", "Uno/Data/Results/Avatar"));
            return go;
        }

        /// <summary>The results after a game: score count-up, three star meters with their coins, the chest, the
        /// high-score table, the previous player's score, the reactions and the dialog that shows the rewards given.</summary>
        [Scene("GameResults")]
        public static void GameResults()
        {
            SoundGroups(1f, ResultsSounds);
            var root = Obj("GameResults");
            Add<SceneCore>(Obj("SceneCore", root.transform), ("m_gameName", "GameResults"));
            var avatar = ResultsAvatar(Obj("Avatar", root.transform));

            var chestGo = Obj("Chest", root.transform);
            var chest = new AnimatorControllerAsset("Chest");
            chest.AddState("treasure chest closed", 1f, true);
            chest.AddState("treasure chest open", 0.5f);
            chest.AddState("treasure chest idle open", 1f, true);
            chest.AddTransition(null, "treasure chest open").When("open");
            chest.AddTransition("treasure chest open", "treasure chest idle open", exitTime: 1f);
            chest.AddTransition(null, "treasure chest closed").When("shut");
            chest.AddParameter("shaking", AnimatorControllerParameterType.Bool);
            var coins = new AnimatorControllerAsset("Coins");
            coins.AddState("Idle", 1f, true);
            coins.AddLayer("Fill");
            coins.AddParameter("shaking", AnimatorControllerParameterType.Bool);
            ParticleSystem Fx(string n) { var ps = Obj(n, chestGo.transform).AddComponent<ParticleSystem>(); var m = ps.main; m.playOnAwake = false; return ps; }
            var resultsChest = Add<ResultsChest>(chestGo, ("m_animator", Animator(chestGo, chest)), ("m_coinsAnimator", Animator(Obj("Coins", chestGo.transform), coins)),
                ("m_chestCoinsFX", Fx("ChestCoinsFX")), ("m_coinsFX", Fx("CoinsFX")));

            var stars = new ResultsControl.Star[3];
            for (int i = 0; i < stars.Length; i++)
            {
                var g = Obj("Star " + (i + 1), root.transform);
                g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                var ribbonGo = Obj("Ribbon", g.transform);
                ribbonGo.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                var ps = Obj("Stars", g.transform).AddComponent<ParticleSystem>();
                var main = ps.main;
                main.playOnAwake = false;
                var goal = Add<ScoreMeterGoal>(g, ("m_ribbon", ribbonGo.AddComponent<ScoreMeterRibbon>()), ("meterMin", 0f), ("meterMax", 1f));
                var economyGo = Obj("Coins", g.transform);
                economyGo.AddComponent<TextMeshPro>();
                economyGo.AddComponent<MeshRenderer>();
                stars[i] = new ResultsControl.Star();
                Set(stars[i], "m_goal", goal);
                Set(stars[i], "m_economy", economyGo.AddComponent<ScoreMeterEconomy>());
            }

            var table = Obj("HighScores", root.transform);
            var rows = new ResultsControl.Leaderboard[5];
            for (int i = 0; i < rows.Length; i++)
            {
                var row = Obj("Row " + (i + 1), table.transform);
                rows[i] = new ResultsControl.Leaderboard();
                foreach (var f in new[] { "m_place", "m_name", "m_score" })
                    Set(rows[i], f, Obj(f.Substring(2), row.transform).AddComponent<TextMeshProUGUI>());
            }

            var reactions = new ResultsControl.Reaction[4];
            string[] avatarStates = { "Fail", "Celebrate1Star", "Celebrate2Star", "Celebrate3Star" };
            string[] audience = { "AU_Boo", "AU_Clap", "AU_Clap", "AU_Cheer" };
            for (int i = 0; i < reactions.Length; i++)
                reactions[i] = new ResultsControl.Reaction { m_avatar = avatarStates[i], m_audience = audience[i], m_host = "Host_Results_" + i + "Star", m_hostGame = "" };

            var highScore = Obj("HighScore", root.transform, active: false);
            highScore.AddComponent<TextMeshPro>().text = "New high score!";
            var previous = Obj("PreviousScore", root.transform, active: false);
            previous.AddComponent<TextMeshPro>();
            Add<ResultsControl>(Obj("Results", root.transform), ("m_avatar", avatar.GetComponent<CharacterController>()),
                ("m_scoreText", Obj("Score", root.transform).AddComponent<TextMeshPro>()), ("m_economyText", Obj("Economy", root.transform).AddComponent<TextMeshPro>()),
                ("m_highScore", highScore.AddComponent<MeshRenderer>()), ("m_previousScore", previous), ("m_chest", resultsChest),
                ("m_stars", stars), ("m_leaderboards", rows), ("m_reactions", reactions));
            RewardDialog();
        }

        /// <summary>The results of a multiplayer free play: an avatar per player on its spawn point, best first, and the
        /// reward pop-up that shows the trophy for the game's player count.</summary>
        [Scene("FreePlayResults")]
        public static void FreePlayResults()
        {
            MasterAudio.RegisterGroup("AU_Cheer", 2f);
            var root = Obj("FreePlayResults");
            Add<SceneCore>(Obj("SceneCore", root.transform), ("m_gameName", "FreePlayResults"));
            for (int p = 1; p <= 2; p++)
                Add<Uno.InputManager>(Obj("InputManager " + p, root.transform), ("PlayerIndex", (TiltFive.PlayerIndex)p), ("ControllerIndex", TiltFive.ControllerIndex.Right));
            var avatar = ResultsAvatar(Prefab("ResultsAvatar"));
            MenuScene.CustomizableAvatar(avatar);
            var spawns = new Transform[4];
            for (int i = 0; i < spawns.Length; i++)
            {
                var spawn = Obj("Spawn " + (i + 1), root.transform, new Vector3(-0.3f + 0.2f * i, 0, 0.5f));
                var c = new AnimatorControllerAsset("Spawn");
                c.AddState("Waiting", 1f, true);
                c.AddState("Entered", 1f, true);
                c.AddTransition("Waiting", "Entered").When("Enter");
                Animator(spawn, c);
                spawns[i] = spawn.transform;
            }
            Add<FreePlayResultsControl>(Obj("Results", root.transform), ("m_AvatarSpawnPoints", spawns), ("m_AvatarPrefab", avatar));
            MenuScene.RewardPopUps(root.transform);
        }
    }

    /// <summary>The free-play and shop cards' part (FreePlayUI's buttons and the lobby's player count): a free play
    /// hands the game and player count to the Game Director's graph; a purchase buys the item with the profile's
    /// coins and saves the profile.</summary>
    public class SessionsMenu : MonoBehaviour
    {
        [SerializeField] private TextMeshPro status;

        private static PlayMakerFSM Director { get { return ActionHelpers.GetGameObjectFsm(GameDirector.Instance.gameObject, "GameDirector"); } }

        public void FreePlay(string game) { Start(game, 1); }
        public void FreePlayTwo(string game) { Start(game, 2); }
        public void QuickPlay() { Director.SendEvent("QuickPlay"); }

        private void Start(string game, int players)
        {
            var fsm = Director;
            fsm.FsmVariables.GetFsmString("GameName").Value = game;
            fsm.FsmVariables.GetFsmInt("PlayerCount").Value = players;
            fsm.SendEvent("FreePlay");
        }

        public void Buy(string item)
        {
            var player = GameDirector.Instance.player;
            var merchandise = OwnableItemManager.Instance.GetItem<OwnableItem>(item).GetData<MerchandiseData>();
            bool bought = merchandise.PurchaseForPlayer(player);
            status.text = (bought ? "Bought " : "Cannot buy ") + item + ", coins: " + player.totalEconomy;
            PlayerManager.Instance.Save();
        }
    }

    /// <summary>The graph's start of a free play (FreePlayUI's play button in Unity): the profile plays as the master,
    /// further players as guests with a temporary profile.</summary>
    public class StartFreePlay : FsmStateAction
    {
        public FsmString game;
        public FsmInt players;

        public override void OnEnter()
        {
            var types = new GamePlayer.eType[players.Value];
            types[0] = GamePlayer.eType.MASTER;
            for (int i = 1; i < types.Length; i++) types[i] = GamePlayer.eType.USER_UNDEFINED;
            var gd = GameDirector.Instance;
            gd.session = FreePlaySession.Create(game.Value, types);
            for (int i = 1; i < types.Length; i++) gd.session.InsertPlayer(i, PlayerManager.CreateTemporaryPlayer());
            gd.session.Start();
            Finish();
        }
    }

    /// <summary>The graph's step on: the session moves to its next mode; "Replay" when the game is replayed for the
    /// next player, "Turn" for the next game, "Results" for a game's results, "Done" when the session has ended.</summary>
    public class SessionNext : FsmStateAction
    {
        public override void OnEnter()
        {
            var session = GameDirector.Instance.session;
            session.Next();
            if (session.mode == null) Fsm.Event("Done");
            else if (session.mode == session.gameMode) Fsm.Event("Replay");
            else if (session.mode is GameResultsMode) Fsm.Event("Results");
            else if (session.mode.sequenceStepData is GameDefinition) Fsm.Event("Turn");
            else Finish();
        }
    }

    /// <summary>The graph's save of the profiles at a session's end.</summary>
    public class SaveProfiles : FsmStateAction
    {
        public override void OnEnter()
        {
            PlayerManager.Instance.Save();
            Finish();
        }
    }
}
