// The prototype tools on the shared round (HostedPrototype): ActionPrototype's number keys (help signals, sounds,
// rumble, its own sound, the audience channel) and its wand A/B points pop-ups, TemplateMain's X button that ends
// the game, AddScoreByKeyDown's score keys (P adds 100, M takes 50), and the frame-rate tracker from game start to
// game over.
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        [Scene("HostedPrototype")]
        public static void HostedPrototype()
        {
            var round = Round.Add("HostedPrototype", 60f, 1, "PushPopVO_Zombie", "VO_TimesUp", "MiniGames_GameOver", "SFX_Prototype",
                "SFX_PointsNegative", "SFX_PointsBonus");
            var tester = Obj("Tester", null, new Vector3(0, 0.2f, 0.3f));
            Add<AudioSourceManager>(tester, ("m_soundName", "SFX_Prototype"));
            Add<ActionPrototype>(tester, ("m_origin", tester.transform), ("m_tester", tester), ("m_pointsText", SnowPointsText()));
            var keys = Obj("ScoreKeys");
            Add<AddScoreByKeyDown>(keys, ("key", KeyCode.P), ("scoreChange", 100));
            Add<AddScoreByKeyDown>(keys, ("key", KeyCode.M), ("scoreChange", -50));
            Obj("TemplateMain").AddComponent<TemplateMain>();
            Obj("GameOverWatch").AddComponent<GameOverWatch>();
            Obj("FrameRate").AddComponent<FrameRateTracker>();
            round.Instructions.SetActive(true);
        }
    }

    /// <summary>What a player sees when the game ends: a line when GameOver is signalled.</summary>
    public class GameOverWatch : MonoBehaviour
    {
        private void Awake() { SignalManager.Instance.SubscribeToSignal("GameOver", Show); }
        private void OnDestroy() { SignalManager.Instance.UnsubscribeToSignal("GameOver", Show); }
        private void Show() { EngineLoop.Print("game over"); }
    }
}
