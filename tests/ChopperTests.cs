// The Chopper game built by play/'s scene builder: the rescue run, shells that bring down the gun tower and free
// the bunker's prisoners, the enemy gunner's range, and the ballistic solve the guns rest on.
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Uno.Chopper;
using Xunit;

namespace Program.Tests
{
    public class ChopperTests : EngineTest
    {
        /// <summary>
        /// Scenes must be registered before the load by name can find the Chopper builder. Player
        /// one is connected after the load, and the 1 s, Pull, 5 s sequence lets the scene settle
        /// before any test step, so every fact starts from the same point.
        /// </summary>
        private void Load()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Chopper");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(1f);
            Pull(0.2f);
            EngineLoop.RunFor(5f);
        }

        /// <summary>
        /// Holds wand button One for 0.2 s and then releases it, so the game sees a full press. The
        /// 5 s that follow give the ladder time to play out before the caller asserts.
        /// </summary>
        private static void Ladder()
        {
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, true);
            EngineLoop.RunFor(0.2f);
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, false);
            EngineLoop.RunFor(5f);
        }

        /// <summary>
        /// The chopper is looked up by name on every access, so each use sees the object in the
        /// scene that is loaded now.
        /// </summary>
        private static GameObject Chopper { get { return GameObject.Find("Chopper"); } }

        [Fact]
        public void PrisonersPickedUpAndDroppedInTheRescueZoneRaiseTheScore()
        {
            Load();
            // Drives forward for 3.5 s toward the prisoners and then lowers the ladder. Two
            // prisoners must be on it afterwards, and the 100-point text must be in the log.
            Stick(0, 1, 3.5f);
            Ladder();
            var ladder = Chopper.GetComponentInChildren<LadderController>();
            Assert.Equal(2, ladder.ConnectedPops.Count);
            Assert.Contains("text Positive Points: 100", Output.ToString());
            // The score is read one second after the pickup, not at once, and it is expected to be
            // 205.
            EngineLoop.RunFor(1f);
            Assert.Equal(205f, ScoreMeter.Instance.score);

            Stick(1, 0, 3.33f);
            // Forward is a unit vector, so z < -0.9 means the nose points to within about 26
            // degrees of -z after the 3.33 s turn.
            Assert.True(Chopper.transform.forward.z < -0.9f);
            // Flies 8 s back along the new heading and waits 2 s. The ladder must then be empty,
            // Prisoner 1 must be gone, and the score must still be 205.
            Stick(0, 1, 8f);
            EngineLoop.RunFor(2f);
            Assert.Empty(ladder.ConnectedPops);
            Assert.Null(GameObject.Find("Prisoner 1"));
            Assert.Equal(205f, ScoreMeter.Instance.score);
        }

        [Fact]
        public void ShellsBringDownTheTowerItsGunnerDiesAndTheBunkerFreesItsPrisonersOnce()
        {
            Load();
            // This hover point is the same origin the ballistic solve test uses, so shells fired
            // from here take the arcs that test checks.
            Chopper.transform.position = new Vector3(0, 15f, 18f);
            Pull(2.5f);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(Uno.Chopper.Object.eState.DESTROYED, GameObject.Find("Tower").GetComponent<Structure>().state);
            Assert.Equal(Uno.Chopper.Object.eState.DESTROYED, GameObject.Find("Gunner").GetComponent<EnemyGunner>().state);
            Assert.False(GameObject.Find("Tower").GetComponent<MeshRenderer>().enabled);
            Assert.True(GameObject.Find("Rubble").GetComponent<Collider>().enabled);
            // The held prisoner is compared to an exact position, so any change in where the
            // bunker puts it fails this check.
            Assert.Equal(new Vector3(0, 0.5f, 40f), GameObject.Find("Held Prisoner 2").transform.position);
            EngineLoop.RunFor(1f);
            var output = Output.ToString();
            Assert.Contains("text Positive Points: 250", output);
            // Exactly one freed sound is required, so the bunker must release its prisoners once,
            // no matter how many shells hit.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "sound: SE_PrisonersFreed"));
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void TheReticleLocksOntoALiveTargetNearTheAimPoint()
        {
            Load();
            // Five rounds of 1 s of stick and 1 s of run bring the aim point near the tower. The
            // reticle must then sit within 0.1 of the tower's position.
            for (int i = 0; i < 5; i++) { Stick(0, 1, 1f); EngineLoop.RunFor(1f); }
            var tower = GameObject.Find("Tower").transform.position;
            Assert.True(Vector3.Distance(tower, GameObject.Find("Reticle").transform.position) < 0.1f);
        }

        [Fact]
        public void TheEnemyGunnerFiresOnlyWhileTheChopperIsInRange()
        {
            Load();
            Chopper.transform.position = new Vector3(0, 15f, 12f); // 34 away: active, out of firing range
            EngineLoop.RunFor(3f);
            // The check leaves out the "sound:" prefix, so any mention of the gun sound fails it.
            // The log is cumulative, so the later Contains also counts lines written after the
            // move.
            Assert.DoesNotContain("SE_EnemyGunFire", Output.ToString());

            Chopper.transform.position = new Vector3(0, 15f, 22f); // 25 away
            EngineLoop.RunFor(2f);
            Assert.Contains("sound: SE_EnemyGunFire", Output.ToString());
        }

        /// <summary>
        /// Presses and releases B with no trailing wait. Callers run the engine themselves
        /// afterwards.
        /// </summary>
        private static void ButtonB()
        {
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.B, true);
            EngineLoop.RunFor(0.2f);
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.B, false);
        }

        [Fact]
        public void ACrateDropsAfterFiveSecondsOverThePadLandsAndAnotherFollowsOnceItIsGone()
        {
            Load();
            Chopper.transform.position = new Vector3(-24f, 15f, -5f);
            // No crate exists at 4.5 s and one does at 5.5 s, so the drop happens within that
            // window after the chopper arrives over the pad.
            EngineLoop.RunFor(4.5f);
            Assert.Null(GameObject.Find("Crate(Clone)"));
            EngineLoop.RunFor(1f);
            var crate = GameObject.Find("Crate(Clone)").GetComponent<Crate>();
            Assert.Equal(Crate.eState.AIR, crate.state);
            EngineLoop.RunFor(7f);
            Assert.Equal(Crate.eState.IDLE, crate.state);
            // After 7 more seconds the crate must be IDLE, with y equal to 0.5 to one decimal
            // place, and a dust effect must have been spawned.
            Assert.Equal(0.5f, crate.transform.position.y, 1);
            Assert.NotNull(GameObject.Find("CrateDust(Clone)"));

            // Destroying the crate restarts the count. None may exist 4.5 s later, but a new one
            // must exist after 5.5 s.
            UnityEngine.Object.Destroy(crate.gameObject);
            EngineLoop.RunFor(4.5f);
            Assert.Null(GameObject.Find("Crate(Clone)"));
            EngineLoop.RunFor(1f);
            Assert.NotNull(GameObject.Find("Crate(Clone)"));
        }

        [Fact]
        public void TheClawGrabsACrateBelowAndTheNextPressReleasesIt()
        {
            Load();
            Chopper.transform.position = new Vector3(-24f, 15f, -5f);
            // Twelve seconds cover the 5 s wait plus the 7 s fall seen in the crate test, so the
            // crate has landed.
            EngineLoop.RunFor(12f);
            var crate = GameObject.Find("Crate(Clone)");
            var claw = GameObject.Find("Claw").GetComponent<ChopperClaw>();
            // The chopper is put 14.5 above the crate. The claw must lift the crate above y 10 and
            // switch to Occupied.
            Chopper.transform.position = crate.transform.position + new Vector3(0, 14.5f, 0);
            ButtonB();
            EngineLoop.RunFor(1.5f);
            Assert.Same(claw.transform, crate.transform.parent);
            Assert.True(crate.transform.position.y > 10f);
            Assert.Equal(ChopperClaw.eState.Occupied, claw.m_ClawState);
            Assert.Contains("SE_ClawCapture", Output.ToString());

            ButtonB();
            EngineLoop.RunFor(1f);
            // The second press unparents the crate and turns its physics back on: the crate is no
            // longer kinematic and the claw returns to Ready.
            Assert.Null(crate.transform.parent);
            Assert.False(crate.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(ChopperClaw.eState.Ready, claw.m_ClawState);
        }

        [Fact]
        public void ACrateGrabbedAsItFallsStaysInTheClaw()
        {
            Load();
            Chopper.transform.position = new Vector3(-24f, 15f, -5f);
            // Six seconds is past the 5 s drop, so the crate is still falling. The chopper is then
            // placed 6 above it before B is pressed.
            EngineLoop.RunFor(6f);
            var crate = GameObject.Find("Crate(Clone)");
            Assert.Equal(Crate.eState.AIR, crate.GetComponent<Crate>().state);
            Chopper.transform.position = crate.transform.position + new Vector3(0, 6f, 0);
            ButtonB();
            EngineLoop.RunFor(3f);
            Assert.Equal("Claw", crate.transform.parent.name);
            // The crate must be parented to Claw and within 0.1 of the HookedA point.
            Assert.True(Vector3.Distance(GameObject.Find("HookedA").transform.position, crate.transform.position) < 0.1f);
        }

        [Fact]
        public void TheBarrelsStartOnDifferentInnerMarkers()
        {
            Load();
            // Both barrels must start on z values of 0, 5 or 10 and on different ones. Barrel 1
            // must sit at x 20.
            var markers = new[] { 0f, 5f, 10f };
            float z1 = GameObject.Find("Barrel 1").transform.position.z, z2 = GameObject.Find("Barrel 2").transform.position.z;
            Assert.Contains(z1, markers);
            Assert.Contains(z2, markers);
            Assert.NotEqual(z1, z2);
            Assert.Equal(20f, GameObject.Find("Barrel 1").transform.position.x);
        }

        [Fact]
        public void TheBallisticSolveReachesItsTargetOnBothArcsAndThrowsFurthestOutOfRange()
        {
            Vector3 origin = new Vector3(0, 15f, 18f), target = new Vector3(1f, 3f, 43f), g = Physics.gravity;
            // Asks for launch velocities of speed 40 from origin to target. The flatter arc is
            // expected first and the steeper one second.
            var arcs = Uno.Projectile.HitTargetBySpeed(origin, target, g, 40f);
            Assert.Equal(2, arcs.Length);
            foreach (var v in arcs)
            {
                Assert.Equal(40f, v.magnitude, 3);
                var flat = new Vector3(v.x, 0, v.z);
                // Horizontal velocity does not change in flight, so the time to arrive is the
                // horizontal distance divided by the horizontal speed. Here that distance is about
                // 25.02 (sqrt(1 + 625)).
                float t = Vector3.Distance(new Vector3(origin.x, 0, origin.z), new Vector3(target.x, 0, target.z)) / flat.magnitude;
                // Constant-acceleration position at time t, o + v t + ½ g t², must land within
                // 0.01 of the target for each arc.
                Assert.True(Vector3.Distance(origin + v * t + 0.5f * g * t * t, target) < 0.01f);
            }
            Assert.True(arcs[0].y < arcs[1].y);

            // A target 1000 away along z cannot be reached at speed 40. A single velocity must
            // come back, 45 degrees up from forward to two decimals.
            var far = Uno.Projectile.HitTargetBySpeed(origin, new Vector3(0, 0, 1000f), g, 40f);
            Assert.Single(far);
            Assert.Equal(45f, Vector3.Angle(far[0], Vector3.forward), 2);
        }
    }
}
