// CopterCapture through its scene builders: copters grab bombs off the conveyors and drop them on zombies and
// targets; the fuse, the wave refresh and timed refill, per-player credit, and the older modes' hats and end bonus.
using System.Linq;
using CopterCapture;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Drives the CopterCapture scenes through the player controls and asserts on the scene
    /// objects, the score meter targets and the text and sound lines in the output log.
    /// </summary>
    public class CopterCaptureTests : EngineTest
    {
        /// <summary>
        /// Set by the StartGame subscription made in Load, or directly in the debug-key test. xUnit
        /// builds a new instance for each fact, so it starts false every time.
        /// </summary>
        private bool m_Started;

        /// <summary>Loads the scene, dismisses the instructions and runs until the first bombs are under the copters.</summary>
        private void Load(string scene, params PlayerIndex[] players)
        {
            // Seeding the engine's random makes the spawn rolls repeat across runs, so the zombie
            // order from Pops and the pinned layouts stay stable.
            UnityEngine.Random.InitState(7);
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            // The subscription is made right after the load, before players connect or the trigger
            // is pressed, so the StartGame signal that follows is not missed.
            SignalManager.Instance.SubscribeToSignal("StartGame", () => m_Started = true);
            foreach (var p in players) Host.Connect(p);
            RunUntil(1.5f);
            // Player one's trigger is held from 1.5 to 1.7 and then released to dismiss the
            // instructions.
            Host.SetTrigger(PlayerIndex.One, 1f);
            RunUntil(1.7f);
            Host.SetTrigger(PlayerIndex.One, 0f);
        }

        private static CopterController Copter(int n) { return GameObject.Find("Copter" + n).GetComponent<CopterController>(); }

        private static PushPopController[] Pops() { return Object.FindObjectsOfType<PushPopController>(); }

        /// <summary>Puts a zombie at a spot and keeps it there.</summary>
        private static void Pin(PushPopController pop, Vector3 at)
        {
            // Warp moves the agent without pathing, and isStopped keeps it from walking away
            // afterwards.
            var agent = pop.GetComponent<NavMeshAgent>();
            agent.Warp(at);
            agent.isStopped = true;
        }

        private static void Grab(params PlayerIndex[] players)
        {
            // Runs to 11.5, when bombs are under the copters, and holds the given triggers until
            // 12.6. The triggers stay held, so callers release them to drop the bomb.
            RunUntil(11.5f);
            foreach (var p in players) Host.SetTrigger(p, 1f);
            RunUntil(12.6f);
        }

        [Fact]
        public void ACopterDropsABombOnAZombieAndItsOwnPlayerScores()
        {
            Load("CopterCapture", PlayerIndex.One, PlayerIndex.Two);
            Grab(PlayerIndex.One, PlayerIndex.Two);
            Assert.True(m_Started);
            Assert.True(Copter(1).m_Captured && Copter(2).m_Captured);
            var pops = Pops();
            // Both copters hold bombs. One zombie is pinned at (-10, 0, -9) and another at (10, 0,
            // -9), then both triggers are released to drop the bombs.
            Pin(pops[0], new Vector3(-10, 0, -9));
            Pin(pops[1], new Vector3(10, 0, -9));
            Host.SetTrigger(PlayerIndex.One, 0f);
            Host.SetTrigger(PlayerIndex.Two, 0f);
            EngineLoop.RunFor(3f);

            // 100 each (the second of two texts at once adds a combo bonus)
            Assert.InRange(ScoreMeter.Instance.playerOneScoreTarget, 100f, 105f);
            // Player two's target must reach 100 as well, with the same room for the combo bonus.
            Assert.InRange(ScoreMeter.Instance.playerTwoScoreTarget, 100f, 105f);
        }

        [Fact]
        public void ABombDroppedOnNothingExplodesWhenItsFuseRunsOutAndTheCrowdBoos()
        {
            Load("CopterCapture", PlayerIndex.One, PlayerIndex.Two);
            Grab(PlayerIndex.Two);
            // Every zombie is pinned at (-8, 0, 8), away from the drop point of player two's bomb.
            foreach (var pop in Pops()) Pin(pop, new Vector3(-8, 0, 8));
            Host.SetTrigger(PlayerIndex.Two, 0f);
            EngineLoop.RunFor(9.5f);
            // No boo 9.5 s after the drop, then a boo by 12 s, so the fuse runs out in that
            // window. Exactly one bomb is counted as exploded.
            Assert.DoesNotContain("Episodes_AudienceVO_SingleBoo", Output.ToString());
            EngineLoop.RunFor(2.5f);
            Assert.Contains("sound: Episodes_AudienceVO_SingleBoo", Output.ToString());
            Assert.Equal(1, BombExplosionTracker.s_Instance.NumberOfBombsExploded);
        }

        [Fact]
        public void ATargetClosesOnPlayerTwosBombAndItsNozzlesKnockZombiesInLineForPlayerTwo()
        {
            Load("CopterCapture", PlayerIndex.One, PlayerIndex.Two);
            Grab(PlayerIndex.Two);
            // Steers copter two along (-0.81, 0.58) for 1.54 s, to above a bomb target, before the
            // six zombies are pinned around it.
            Host.SetStick(PlayerIndex.Two, new Vector2(-0.81f, 0.58f));
            EngineLoop.RunFor(1.54f);
            Host.SetStick(PlayerIndex.Two, Vector2.zero);
            var pops = Pops();
            Pin(pops[0], new Vector3(-2.5f, 0, 4.5f));
            Pin(pops[1], new Vector3(6.5f, 0, 0));
            Pin(pops[2], new Vector3(6.5f, 0, 8.5f));
            Pin(pops[3], new Vector3(-8.5f, 0, 8.5f));
            Pin(pops[4], new Vector3(8.5f, 0, -6.5f));
            Pin(pops[5], new Vector3(-8.5f, 0, -6.5f));
            // The bomb is held until 17 and released. By 18.5 the target shell must have closed
            // and added 15 to the timer.
            RunUntil(17f);
            Host.SetTrigger(PlayerIndex.Two, 0f);
            RunUntil(18.5f);
            Assert.Contains("sound: SE_TargetShellClose", Output.ToString());
            Assert.Contains("text TimerUpText(Clone): +15", Output.ToString());
            RunUntil(21f);
            // By 21 only player two scores, between 200 and 215, and the bomb target must be gone.
            Assert.InRange(ScoreMeter.Instance.playerTwoScoreTarget, 200f, 215f);
            Assert.Equal(0f, ScoreMeter.Instance.playerOneScoreTarget);
            Assert.Null(GameObject.Find("BombTarget(Clone)"));
        }

        [Fact]
        public void TheRefillWaitsTheWaveTimeAndFiveZombiesDownRefreshTheWave()
        {
            Load("CopterCapture", PlayerIndex.One);
            RunUntil(9f);
            var pops = Pops();
            Assert.Equal(6, pops.Length);
            // Three of the six zombies are exploded. After 7 s three remain, and 8.5 s after the
            // explosions there are six again, so the refill lands between those times.
            for (int i = 0; i < 3; i++) pops[i].Explodered(false, PlayerIndex.One);
            EngineLoop.RunFor(7f);
            Assert.Equal(3, Pops().Length);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(6, Pops().Length);

            Assert.NotNull(GameObject.Find("Tile 5").GetComponentInChildren<BombTarget>());
            pops = Pops();
            // With the three earlier explosions this makes five, which moves the bomb target from
            // Tile 5 to Tile 6 within 3 s.
            for (int i = 0; i < 2; i++) pops[i].Explodered(false, PlayerIndex.One);
            EngineLoop.RunFor(3f);
            Assert.NotNull(GameObject.Find("Tile 6").GetComponentInChildren<BombTarget>());
            Assert.Null(GameObject.Find("Tile 5").GetComponentInChildren<BombTarget>());
        }

        [Fact]
        public void ANozzleBlastPaysTheBonusBlockToTheBombersPlayerAndTheWavesWrapAfterTheLast()
        {
            Load("CopterCapture", PlayerIndex.One, PlayerIndex.Two);
            RunUntil(9f);
            // Five explosions credited to player two refresh the wave, so the target stands on
            // Tile 6 by 13.
            foreach (var pop in Pops().Take(5)) pop.Explodered(false, PlayerIndex.Two);
            RunUntil(13f);
            // Nozzle fire credited to player two must show the 1000-point text and raise only
            // player two's target, to at least 1500.
            GameObject.Find("Tile 6").GetComponentInChildren<BombTarget>().ChainNozzleFire(0, PlayerIndex.Two);
            RunUntil(16f);
            Assert.Contains("text PointsText(Clone): 1000", Output.ToString());
            Assert.True(ScoreMeter.Instance.playerTwoScoreTarget >= 1500f);
            Assert.Equal(0f, ScoreMeter.Instance.playerOneScoreTarget);

            // waves 2..6, then round again from 1
            var game = Object.FindObjectOfType<GameControllerBase>();
            // Seven forced refreshes, 3 s apart, with no exception logged and a bomb target still
            // present.
            for (int i = 0; i < 7; i++) { game.RefreshPlaySpace(); EngineLoop.RunFor(3f); }
            Assert.DoesNotContain("exception", Output.ToString());
            Assert.NotNull(Object.FindObjectOfType<BombTarget>());
        }

        [Fact]
        public void AHeldBombThatExplodesFreesTheClawThatHoldsIt()
        {
            Load("CopterCapture", PlayerIndex.One, PlayerIndex.Two);
            Grab(PlayerIndex.One, PlayerIndex.Two);
            var bomb = GameObject.Find("Copter2Claw").GetComponentInChildren<Bomb>();
            // Forcing the bomb into Primed and setting its private timer to 0.1 makes it explode
            // while still in copter two's claw.
            bomb.m_BombState = Bomb.eState.Primed;
            Build.Set(bomb, "m_Timer", 0.1f);
            EngineLoop.RunFor(2f);
            // After the explosion copter two must no longer hold anything, while copter one keeps
            // its bomb.
            Assert.False(Copter(2).m_Captured);
            Assert.True(Copter(1).m_Captured);
        }

        [Fact]
        public void TheDebugStartKeyStartsTheGame()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("CopterCapture");
            SignalManager.Instance.SubscribeToSignal("StartGame", () => m_Started = true);
            EngineLoop.RunFor(0.5f);
            // No player is connected and no trigger is pressed here, so the Q key alone must start
            // the game and the propeller loop.
            UnityEngine.Input.SetKey("Q", true);
            EngineLoop.RunFor(0.1f);
            Assert.True(m_Started);
            Assert.Contains("sound: SE_PropellerLoop", Output.ToString());
        }

        [Fact]
        public void InThePopsModeHatsGetColoursAndTheClawCarriesAZombie()
        {
            Load("CopterCapturePops", PlayerIndex.One);
            RunUntil(10f);
            Assert.True(global::Timer.Instance.isActive);
            // the thud, the doors and the grinder sound only when the game plays them
            Assert.DoesNotContain("sound: Grinder", Output.ToString());
            // Lines are counted by their ending, and exactly three door-slide lines are required.
            Assert.Equal(3, Output.ToString().Split('\n').Count(l => l.EndsWith("sound: DoorSlide")));
            var pops = Pops();
            // At least one zombie's hat must have a colour other than 0.
            Assert.Contains(pops, p => p.GetComponent<HatController>().m_Color != 0);
            // The first zombie is pinned at (0, 0, -10) and the trigger is held for 1 s. The
            // zombie must then be parented to Copter1Claw.
            Pin(pops[0], new Vector3(0, 0, -10));
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(1f);
            Assert.Equal("Copter1Claw", pops[0].transform.parent.name);
        }

        [Fact]
        public void AZombieSentToEatWandersAgainAfterwards()
        {
            Load("CopterCapture", PlayerIndex.One);
            RunUntil(9f);
            var pop = Pops()[0];
            // The zombie is sent 3 units along +x, given 5 s to arrive, and then must have moved
            // more than 1 from that spot within 40 s.
            pop.MoveToPoint(pop.transform.position + new Vector3(3, 0, 0));
            EngineLoop.RunFor(5f);
            var eaten = pop.transform.position;
            EngineLoop.RunFor(40f);
            Assert.True(Vector3.Distance(eaten, pop.transform.position) > 1f);
        }

        [Fact]
        public void InThePopsModeAZombieDroppedOnceIsHeldAgainWhenCarriedAgain()
        {
            Load("CopterCapturePops", PlayerIndex.One);
            RunUntil(10f);
            // The copter is put at (-8, 6, 0) over a zombie pinned at (-8, 0, 0). The zombie is
            // grabbed for 1 s, dropped, left for 8 s and grabbed again.
            GameObject.Find("Copter1").transform.position = new Vector3(-8, 6, 0);
            var pop = Pops()[0];
            Pin(pop, new Vector3(-8, 0, 0));
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(1f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(8f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(2f);
            // The second grab must parent the zombie to the claw again and lift it above y 1.
            Assert.Equal("Copter1Claw", pop.transform.parent.name);
            Assert.True(pop.transform.position.y > 1f);
        }

        [Fact]
        public void InTheBombModeTheEndBonusPaysOnlyForZombiesStillThere()
        {
            Load("CopterCaptureBombs", PlayerIndex.One);
            RunUntil(8f);
            Pops()[0].Explodered(false, PlayerIndex.One);
            // the mode's own start runs the 60 s clock, whose time's up ends the game
            RunUntil(68f);
            Assert.Contains("text Time: TIME'S", Output.ToString());
            // Matching by line ending counts only payouts of exactly 50, since a line ending in
            // 500 would not match. Exactly five such lines are required after one zombie was
            // exploded.
            Assert.Equal(5, Output.ToString().Split('\n').Count(l => l.EndsWith("text PointsText(Clone): 50")));
        }
    }
}
