// Episode sessions: Episode 1's reward object (placement, games completed) linked to its definition as the editor
// does, and the episode's cut-scene scenes, Episode01Intro and Episode01Outro (EpisodeSession maps the EpisodeIntro
// and EpisodeOutro steps to "<episode>Intro|Outro"): the host on stage and a uSequencer sequence that plays itself;
// the outro gives the episode rewards, which the results reward dialog shows while the sequence waits. Each
// sequence ends with the signal that tells the Game Director's graph the step is over.
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using Uno;
using WellFired;
using static Play.Build;
using CharacterController = Uno.CharacterController;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Episode 1's rewards: coins per place with a trophy for any place, and a trophy for a three-star game.</summary>
        private static void LinkEpisodeRewards()
        {
            var go = Prefab("Episode01Rewards");
            var episode = Resources.Load<EpisodeDefinition>("Uno/Data/Episodes/Episode01");
            Add<EpisodeRewardMaster>(go, ("_EpisodeDefinition", episode));
            var none = new ItemReward[0];
            Add<EpisodePlacementReward>(go, ("m_FirstPlaceRewards", none), ("m_FirstPlaceEconomy", Coins(100)),
                ("m_SecondPlaceRewards", none), ("m_SecondPlaceEconomy", Coins(50)), ("m_ThirdPlaceRewards", none), ("m_ThirdPlaceEconomy", Coins(25)),
                ("m_AnyPlaceRewards", Trophy("Episode01Trophy")));
            var threeStars = new GamesCompletedData();
            Set(threeStars, "m_RequiredStarCount", 3);
            Set(threeStars, "m_RequiredGameCount", 1);
            Set(threeStars, "m_Rewards", Trophy("Episode01Stars"));
            Add<EpisodeGamesCompletedRewards>(go, ("m_GamesCompleted", new[] { threeStars }));
            Set(episode, "_EpisodeRewardObject", go);
        }

        /// <summary>The host on stage, whose CharacterController the sequence's animation events play.</summary>
        private static GameObject EpisodeHost()
        {
            var host = Obj("Host", null, new Vector3(0, 0, 0.6f));
            Obj("Head", Obj("Neck", host.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.05f, 0));
            var c = new AnimatorControllerAsset("Host");
            string[] states = { "Idle", "Wave", "Talk", "Point", "Laugh" };
            for (int i = 0; i < states.Length; i++)
            {
                c.AddState(states[i], 1f, true);
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            Animator(host, c);
            Add<AnimationController>(host, ("m_dataname", "Uno/Data/Avatar/HostAnimation"));
            Add<CharacterController>(host, ("m_dataname", "Uno/Data/Avatar/Host"));
            Add<CharacterControllerGaze>(host, ("m_dataname", "Uno/Data/Avatar/HostGaze"), ("m_target", Obj("GazeTarget", null, new Vector3(0, 0.4f, 0.1f)).transform));
            return host;
        }

        /// <summary>A cut-scene of the given length that plays itself after half a second; its last event sends GameOver.</summary>
        private static GameObject Cutscene(string sceneName, float duration)
        {
            Add<SceneCore>(Obj("SceneCore"), ("m_gameName", sceneName));
            var cutscene = Obj("Cutscene");
            var seq = Add<USSequencer>(cutscene, ("duration", duration));
            Add<AutoPlaySequence>(Obj("AutoPlay"), ("sequence", seq), ("delay", 0.5f));
            CutsceneEvent<USEmitSignalEvent>(cutscene, duration, null, ("m_signal", "GameOver"));
            return cutscene;
        }

        private static T CutsceneEvent<T>(GameObject cutscene, float time, GameObject affected, params (string, object)[] fields) where T : USEventBase
        {
            var e = Add<T>(Obj(typeof(T).Name, cutscene.transform), fields);
            e.FireTime = time;
            e.AffectedObject = affected;
            return e;
        }

        /// <summary>The episode's opening: the host waves and introduces it.</summary>
        [Scene("Episode01Intro")]
        public static void Episode01Intro()
        {
            MasterAudio.RegisterGroup("VO_Episode01_Intro", 3f);
            var host = EpisodeHost();
            var cutscene = Cutscene("Episode01Intro", 5f);
            CutsceneEvent<USUnoPlayAnimationoEvent>(cutscene, 0.5f, host, ("m_animation", "Wave"), ("m_duration", 1f));
            CutsceneEvent<USPlayMasterAudioEvent>(cutscene, 1f, null, ("m_audioName", "VO_Episode01_Intro"));
            CutsceneEvent<USUnoPlayAnimationoEvent>(cutscene, 1.5f, host, ("m_animation", "Talk"), ("m_duration", 2.5f));
        }

        /// <summary>The episode's close: the host announces the results, the episode rewards are given (the sequence
        /// waits while the results reward dialog pages through them) and the host says goodbye.</summary>
        [Scene("Episode01Outro")]
        public static void Episode01Outro()
        {
            SoundGroups(2f, "VO_Episode01_Results", "VO_Episode01_Goodbye");
            var host = EpisodeHost();
            var cutscene = Cutscene("Episode01Outro", 6f);
            CutsceneEvent<USUnoPlayAnimationoEvent>(cutscene, 0.5f, host, ("m_animation", "Point"), ("m_duration", 2f));
            CutsceneEvent<USPlayMasterAudioEvent>(cutscene, 0.5f, null, ("m_audioName", "VO_Episode01_Results"));
            CutsceneEvent<USGiveEpisodeRewardsEvent>(cutscene, 3f, null);
            CutsceneEvent<USUnoPlayAnimationoEvent>(cutscene, 3.5f, host, ("m_animation", "Wave"), ("m_duration", 1.5f));
            CutsceneEvent<USPlayMasterAudioEvent>(cutscene, 3.5f, null, ("m_audioName", "VO_Episode01_Goodbye"));
            RewardDialog();
        }

        /// <summary>The results reward dialog (RewardPopUpUI's "ResultRewardUI" screen, closed until shown): three cells,
        /// each an item or a coin amount, paged every second with an exit animation between pages.</summary>
        private static void RewardDialog()
        {
            var dialog = Obj("ResultRewardUI", null, null, active: false);
            var c = new AnimatorControllerAsset("ResultRewardUI");
            c.AddState("Shown", 1f, true);
            c.AddState("Exit", 0.3f);
            c.AddTransition(null, "Exit").When("Exit");
            c.AddTransition("Exit", "Shown", exitTime: 1f);
            Animator(dialog, c);
            dialog.AddComponent<UICellImageLoader>();
            var cells = new RewardPopUpCell[3];
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = Obj("Cell " + (i + 1), dialog.transform);
                var item = Obj("Item", cell.transform);
                var cost = Obj("Cost", item.transform);
                var itemPopUp = Add<ItemRewardPopUp>(item, ("m_DisplayName", Obj("Name", item.transform).AddComponent<TextMeshProUGUI>()),
                    ("m_NewStar", Obj("NewStar", item.transform)), ("m_Icon", Obj("Icon", item.transform).AddComponent<MeshRenderer>()),
                    ("m_Purchasable", Add<ItemRewardPopUpCost>(cost, ("_Cost", Obj("Price", cost.transform).AddComponent<TextMeshProUGUI>()))));
                itemPopUp.CellImageLoaderIndex = i;
                var economy = Obj("Economy", cell.transform);
                var economyPopUp = Add<EconomyRewardPopUp>(economy, ("_Amount", Obj("Amount", economy.transform).AddComponent<TextMeshProUGUI>()));
                cells[i] = Add<RewardPopUpCell>(cell, ("m_ItemEarned", itemPopUp), ("m_EconomyEarned", economyPopUp));
            }
            Add<RewardPopUpUI>(dialog, ("m_PopUpDuration", 1f), ("m_RewardPopUpCells", cells));
        }
    }

    /// <summary>The sequence's signal event (uSequencer's send-message event to the scene's signal emitter): at its time it
    /// sends its signal; the cut-scenes end with GameOver, which FSMGameEvents hands to the Game Director's graph.</summary>
    [USequencerFriendlyName("Emit Signal")]
    public class USEmitSignalEvent : USEventBase
    {
        [SerializeField] private string m_signal;

        public override void FireEvent() { SignalManager.Instance.EmitSignal(m_signal); }

        public override void ProcessEvent(float runningTime) { }
    }
}
