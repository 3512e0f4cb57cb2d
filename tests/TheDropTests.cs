// TheDrop, built by play/'s scene builder: pops thrown from the wand, parachutes steered onto scrolling ring
// targets, ground landings, the end of spawning at game over, the bullseye trophy and a launcher's reticle with the
// wand disabled.
using Play;
using TheDrop;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Uno.TheDrop;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Two players connect here, and each test checks whatever pop DropControls finds, so positions
    /// and timings are chosen for one pop at a time.
    /// </summary>
    public class TheDropTests : EngineTest
    {
        /// <summary>Loads the scene with both players' wands over their side of the board, and plays to the start.</summary>
        private static void StartRound()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("TheDrop");
            foreach (var (p, x) in new[] { (PlayerIndex.One, -2.5f), (PlayerIndex.Two, 2.5f) })
            {
                Host.Connect(p);
                Host.SetWandPose(p, ControllerIndex.Right, new Vector3(x, 5.2f, -3f), Quaternion.identity);
            }
            EngineLoop.RunFor(1f);
            Pull(PlayerIndex.One);
            // With the 1 s wait and the 0.2 s pull, the round is entered 5.7 s after the load.
            EngineLoop.RunFor(4.5f);     // countdown: the game starts at 5.5 s
        }

        /// <summary>
        /// An overload of the base Pull that takes a player and always holds for 0.2 s. It runs no
        /// time after the release, so the let-go takes effect on the caller's next run.
        /// </summary>
        private static void Pull(PlayerIndex p)
        {
            Host.SetTrigger(p, 1f);
            EngineLoop.RunFor(0.2f);
            Host.SetTrigger(p, 0f);
        }

        /// <summary>
        /// Like Pull, this runs nothing after centring the stick.
        /// </summary>
        private static void Steer(PlayerIndex p, float x, float seconds)
        {
            Host.SetStick(p, new Vector2(x, 0f));
            EngineLoop.RunFor(seconds);
            Host.SetStick(p, Vector2.zero);
        }

        private static DropControls Pop() { return Object.FindObjectOfType<DropControls>(); }

        [Fact]
        public void APopThrownFromTheWandDeploysItsParachuteIsSteeredOntoATargetAndScoresByRing()
        {
            StartRound();
            EngineLoop.RunFor(5.2f);
            Pull(PlayerIndex.One);
            // Thrown at 45 degrees for a 2-unit toss: sqrt(2 g) = 4.43 along the pitch, 3.13 of it forward.
            Assert.Equal(3.13f, Pop().GetComponent<Rigidbody>().velocity.z, 2);
            EngineLoop.RunFor(0.9f);
            // 0.9 s after the throw, the pop is falling and its parachute clone exists.
            Assert.Equal(DropControls.eState.Falling, Pop().m_DropState);
            Assert.NotNull(GameObject.Find("Parachute(Clone)"));
            // Steering right for 0.8 s moves the pop onto the target; 3 s more lets it land.
            Steer(PlayerIndex.One, 1f, 0.8f);
            EngineLoop.RunFor(3f);
            // Landed 0.52 from the centre: the middle ring of three (300 / 200 / 100 within 1).
            Assert.Contains("text PointsText(Clone): 200", Output.ToString());
            Assert.True(Pop().GetComponent<CollisionHandler>().m_OnTarget);
        }

        [Fact]
        public void LandingOnTheGroundScoresNothingSaysSoAndTheLandedPopScrollsWithTheWorld()
        {
            StartRound();
            Pull(PlayerIndex.Two);
            EngineLoop.RunFor(5f);
            var pop = Pop();
            Assert.True(pop.GetComponent<CollisionHandler>().m_OnGround);
            Assert.Contains("sound: TheDrop_Commentary_MissedTarget", Output.ToString());
            // This checks the whole output, so no points pop-up appeared at any time during the
            // test.
            Assert.DoesNotContain("PointsText", Output.ToString());
            // A kinematic body is no longer moved by physics, so the landed pop moves only with
            // the world's scrolling.
            Assert.True(pop.GetComponent<Rigidbody>().isKinematic);
            // The manifest's speed (1.5, not the default 3) reaches the landed pop and the scenery placed in the scene.
            Assert.Equal(1.5f, pop.GetComponent<Scroller>().m_ScrollSpeed);
            Assert.Equal(1.5f, GameObject.Find("Palm Tree").GetComponent<Scroller>().m_ScrollSpeed);
        }

        [Fact]
        public void GameOverStopsTheSpawningRemovesTheLaunchersAndEndsWithTheVoiceLinesAndTheEndPanel()
        {
            StartRound();
            EngineLoop.RunFor(2f);
            var spawner = Object.FindObjectOfType<TargetSpawner>();
            Assert.Equal(1, spawner.transform.childCount);
            // The GameOver signal is sent straight to the signal bus rather than waiting for the
            // clock.
            SignalManager.Instance.EmitSignal("GameOver");
            EngineLoop.RunFor(20f);
            // The spawner still has one child 20 s after the signal.
            Assert.Equal(1, spawner.transform.childCount);
            Assert.Null(Object.FindObjectOfType<TheDrop.Launcher>());
            var output = Output.ToString();
            // InRange needs VO_TimesUp found (0 or more) and not after VO_GameEnd. A missing
            // VO_GameEnd gives -1 as the upper bound, which fails as well.
            Assert.InRange(output.IndexOf("sound: VO_TimesUp"), 0, output.IndexOf("sound: VO_GameEnd"));
            Assert.Contains("text Prompt: 1: play again   2: main menu", output);
        }

        [Fact]
        public void ALauncherWithTheWandDisabledKeepsOneReticleInFrontOfIt()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("TheDrop");
            // No player is connected, and WandEnabled is set false before the first RunFor.
            Build.Set(GameObject.Find("Launcher Player 1").GetComponent<TheDrop.Launcher>(), "WandEnabled", false);
            EngineLoop.RunFor(1f);
            Assert.Equal(1, Count("Reticle(Clone)"));
            Assert.Equal(new Vector3(0f, 0f, 2f), GameObject.Find("Reticle(Clone)").transform.position);
        }

        [Fact]
        public void AFreePlayFromSessionsTracksTheBullseyeAndGrantsItsTrophyAfterTheGame()
        {
            Boot();
            Object.FindObjectOfType<SessionsMenu>().FreePlay("TheDrop");
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(-2.5f, 5.2f, -3f), Quaternion.identity);
            EngineLoop.RunFor(1f);
            Pull(PlayerIndex.One);
            // 9.83 s puts this throw 0.13 s later than the 5.2 s used in the ring test. With 0.7 s
            // of steering instead of 0.8 s, the landing scores 300 rather than 200.
            EngineLoop.RunFor(4.5f + 5.33f);
            Pull(PlayerIndex.One);
            EngineLoop.RunFor(0.9f);
            Steer(PlayerIndex.One, 1f, 0.7f);
            EngineLoop.RunFor(3f);
            Assert.Contains("text PointsText(Clone): 300", Output.ToString());
            Assert.Equal(1, Trophy_Tracker.TrophyCount);
            var trophy = OwnableItemManager.Instance.GetItem<TrophyDefinition>("TheDropBullseye");
            // The bullseye is tracked but only Available while the game runs; it becomes Owned
            // once GameResults loads, after the 70 s run.
            Assert.Equal(OwnableItem.eState.Available, trophy.GetStateForPlayer(GameDirector.Instance.player));
            EngineLoop.RunFor(70f);
            Assert.Contains("scene: GameResults", Output.ToString());
            Assert.Equal(OwnableItem.eState.Owned, trophy.GetStateForPlayer(GameDirector.Instance.player));
        }
    }
}
