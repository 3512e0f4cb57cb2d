// ActionShooter ("ZyBorg Intruders") through its scene builder: the cyborg level, the wave spawner, the charge
// blaster, the player-hit penalty; and the damage reactions its cyborgs rest on.
using System.Collections.Generic;
using ActionShooter;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class ActionShooterTests : EngineTest
    {
        /// <summary>
        /// Holds the names of watched signals in the order they fire. TheNextWave test compares
        /// this exact sequence, so a repeat or reordered signal fails it.
        /// </summary>
        private readonly List<string> m_Signals = new List<string>();

        /// <summary>Loads the scene, poses head and wand as the input file does and runs to StartGame (about 5.6 s).</summary>
        private void StartRound(string scene = "ActionShooter", params string[] watched)
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            // The subscriptions are made after the scene loads but before the round starts, so
            // signals from start-up are already caught. Each lambda captures its own s from the
            // foreach.
            foreach (var s in watched) SignalManager.Instance.SubscribeToSignal(s, () => m_Signals.Add(s));
            Host.Connect(PlayerIndex.One);
            // Other tests rely on this head position. The player-hit test drops its shot exactly
            // at (0, 0.5, -0.6), and the dodge test lifts the head from 0.5 to 0.7.
            Host.SetGlassesPose(PlayerIndex.One, new Vector3(0, 0.5f, -0.6f), Quaternion.identity);
            Aim(0, 0);
            EngineLoop.RunFor(1f);
            Pull(0.2f);
            EngineLoop.RunFor(4.5f);
        }

        private static void Aim(float pitch, float yaw)
        {
            // The wand position is the same for every aim; only the Euler angles change, with
            // pitch about x and yaw about y, in degrees.
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0, 0.15f, -0.5f), Quaternion.Euler(pitch, yaw, 0));
        }


        [Fact]
        public void CyborgsSpawnOnScheduleAndTheShotsDestroyThemForPoints()
        {
            StartRound();
            // Right after StartRound no walker exists yet. The first one is present 1.2 s later,
            // with its label text already written.
            Assert.Equal(0, Count("CyborgWalker(Clone)"));
            EngineLoop.RunFor(1.2f);
            Assert.Equal(1, Count("CyborgWalker(Clone)"));
            Assert.Contains("text Label: CyborgWalker", Output.ToString());

            // A 0.1 s pull kills the walker within 0.6 s, and its PointsText shows 100. The
            // meter's score reaches 100 only after the further 2.5 s, and by then the drone has
            // spawned.
            Pull(0.1f);
            EngineLoop.RunFor(0.6f);
            Assert.Equal(0, Count("CyborgWalker(Clone)"));
            Assert.Contains("text PointsText(Clone): 100", Output.ToString());
            EngineLoop.RunFor(2.5f);
            Assert.Equal(100f, ScoreMeter.Instance.score);
            Assert.Equal(1, Count("Drone(Clone)"));
        }

        [Fact]
        public void InATwoPlayerRoundPlayerTwosBlasterFiresAndItsKillScoresForPlayerTwo()
        {
            // The player count is set and player two is connected and posed before StartRound, so
            // the round begins with both players. Player two's wand has identity rotation, the
            // same as player one's Aim(0, 0).
            MultiglassesLobby.desiredPlayerCount = 2;
            Host.Connect(PlayerIndex.Two);
            Host.SetGlassesPose(PlayerIndex.Two, new Vector3(0.3f, 0.5f, -0.6f), Quaternion.identity);
            Host.SetWandPose(PlayerIndex.Two, ControllerIndex.Right, new Vector3(0, 0.15f, -0.5f), Quaternion.identity);
            StartRound();
            EngineLoop.RunFor(1.2f);
            // A 0.1 s trigger press, well short of a charge, fires a normal shot from player two's
            // blaster only.
            Host.SetTrigger(PlayerIndex.Two, 1f);
            EngineLoop.RunFor(0.1f);
            Host.SetTrigger(PlayerIndex.Two, 0f);
            EngineLoop.RunFor(3.1f);
            // The kill must be credited to player two alone. Player one's only pull was the one
            // inside StartRound.
            Assert.Equal(0f, ScoreMeter.Instance.playerOneScore);
            Assert.Equal(100f, ScoreMeter.Instance.playerTwoScore);
        }

        [Fact]
        public void AHitOnThePlayerCostsFiveSecondsAndACounter()
        {
            StartRound();
            EngineLoop.RunFor(1f);
            // The clock is sampled after 1 s of play, just before the shot is placed.
            float before = global::Timer.Instance.time;
            // The shot is a bare, gravity-free sphere rigidbody put exactly at the glasses
            // position set in StartRound. It overlaps the head without moving, and its name is the
            // only other thing marking it.
            var shot = new GameObject("Shot");
            shot.AddComponent<SphereCollider>().radius = 0.03f;
            shot.AddComponent<Rigidbody>().useGravity = false;
            shot.transform.position = new Vector3(0, 0.5f, -0.6f);
            EngineLoop.RunFor(0.5f);
            Assert.Contains("text Hits: -1", Output.ToString());
            // 5.4 to 5.6 s is the 5 s penalty plus about the 0.5 s the clock counts down during
            // RunFor(0.5f).
            Assert.InRange(before - global::Timer.Instance.time, 5.4f, 5.6f);
            Assert.Contains("sound: ZyBorgIntruders_Commentary_Penalty", Output.ToString());
        }

        [Fact]
        public void AHoldPastTheChargeTimeFiresTheChargedShotAndAShortOneOnlyTheNormalShot()
        {
            StartRound();
            var blaster = GameObject.Find("Blaster").GetComponent<ChargeLauncher>();
            // A 0.2 s pull is below the charge time. It gives two Bolt clones and leaves 19 ammo,
            // and no charged sound plays.
            Pull(0.2f);
            EngineLoop.RunFor(0.05f);
            Assert.Equal(2, Count("Bolt(Clone)"));
            Assert.Equal(19f, blaster.ammoLevel);
            Assert.DoesNotContain("SE_BlasterCharged", Output.ToString());

            // The 0.5 s gap separates the short pull from the 1.2 s hold that follows.
            EngineLoop.RunFor(0.5f);
            Pull(1.2f);
            EngineLoop.RunFor(0.05f);
            Assert.Equal(2, Count("ChargedBolt(Clone)"));
            // Ammo falls from 19 to 15, so the charged shot costs four units against one for the
            // normal shot. The ChargeOrb child must be switched off again after firing.
            Assert.Equal(15f, blaster.ammoLevel);
            Assert.Contains("sound: SE_BlasterCharged", Output.ToString());
            Assert.False(GameObject.Find("Blaster").transform.Find("ChargeOrb").gameObject.activeSelf);
        }

        [Fact]
        public void TheNextWaveWaitsForTheTargetsAndTheBossEndsTheRoundEarly()
        {
            // BossDefeated, GameOver and ExitGame are watched, so m_Signals records their order.
            StartRound("ActionShooter", "BossDefeated", "GameOver", "ExitGame");
            // After 15 s with the first wave's targets still alive, no boss has come, which shows
            // the wave waits for its targets.
            EngineLoop.RunFor(15f);
            Assert.Equal(0, Count("Boss(Clone)"));
            // Every Health is destroyed with its own object as the caller, which clears the wave.
            // The boss must then appear within 3 s.
            foreach (var h in Object.FindObjectsOfType<Health>()) h.Destroy(0f, h.gameObject);
            EngineLoop.RunFor(3f);
            Assert.Equal(1, Count("Boss(Clone)"));

            // FindObjectOfType takes the first Health found, so this relies on the boss being the
            // only one left after the sweep.
            Object.FindObjectOfType<Health>().Destroy(0f, new GameObject("Caller"));
            EngineLoop.RunFor(4f);
            Assert.Equal(new[] { "BossDefeated", "GameOver", "ExitGame" }, m_Signals);
            // The clock at or below zero shows the boss's fall ended the round before time ran
            // out.
            Assert.True(global::Timer.Instance.time <= 0f);
            Assert.Contains("sound: PostGame", Output.ToString());
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
        }

        [Fact]
        public void AReactionFiresOnlyPastItsHPThresholdAndAnOverrideNeedsNoMunition()
        {
            // The Hit group and an AudioManager are set up before the target is built, because the
            // AudioReaction below names the Hit sound.
            DarkTonic.MasterAudio.MasterAudio.RegisterGroup("Hit", 0.5f);
            new GameObject("Globals").AddComponent<AudioManager>();
            var target = new GameObject("Target");
            // The target stays inactive while Build.Add sets private fields. Only SetActive(true)
            // then runs the components' start-up, with those fields in place.
            target.SetActive(false);
            var body = target.AddComponent<Rigidbody>();
            body.isKinematic = true;
            var health = Build.Add<Health>(target, ("m_MaxHP", 3), ("m_CallerTag", ""));
            // HP starts at 3 and the threshold is LessThan 2. The first Damage(1) leaves 2, which
            // is not below 2, so no sound. The second leaves 1, so Hit plays.
            Build.Add<AudioReaction>(target, ("m_origin", health), ("m_HPComparison", DamageReaction.eComparison.LessThan), ("m_HPTarget", 2),
                ("m_reactSounds", new[] { new AudioReaction.ReactSound { name = "Hit", volume = 1f } }));
            // Any fires on the first hit. The override supplies a force of (0, 0, 2) even though
            // the caller is a bare object with no munition, so the body turns non-kinematic and
            // moves forward faster than 1 m/s.
            Build.Add<PhysicsReaction>(target, ("m_origin", health), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_override", true),
                ("m_overrideReaction", new ReactProperties { force = new Vector3(0, 0, 2f), rotationAlignment = ReactProperties.AlignmentType.FaceAttacker }));
            target.SetActive(true);
            var caller = new GameObject("Caller");
            // The 0.1 s run lets start-up finish before the first Damage call.
            EngineLoop.RunFor(0.1f);

            health.Damage(1, caller);
            EngineLoop.RunFor(0.1f);
            Assert.DoesNotContain("sound: Hit", Output.ToString());
            Assert.False(body.isKinematic);
            Assert.True(body.velocity.z > 1f);
            health.Damage(1, caller);
            EngineLoop.RunFor(0.1f);
            Assert.Contains("sound: Hit", Output.ToString());
        }

        [Fact]
        public void ForcedArcAndRampedShotsLaunchNewProjectilesAtTheirSpeeds()
        {
            StartRound();
            var blaster = GameObject.Find("Blaster").GetComponent<ChargeLauncher>();
            // ForceShoot fires without the trigger. Exactly one Munition must exist, moving at 4
            // to two decimals.
            blaster.ForceShoot();
            EngineLoop.RunFor(0.02f);
            var bolts = Object.FindObjectsOfType<Munition>();
            Assert.Single(bolts);
            Assert.Equal(4f, bolts[0].GetComponent<Rigidbody>().velocity.magnitude, 2);

            // The arc launcher reuses the blaster's prefab and origin. Its zero cooldown, 5 ammo
            // and requirement of 1 let TryFire fire at once.
            var prefab = (Munition)Build.Get(blaster, "m_projectilePrefab");
            var arcObject = new GameObject("Arc");
            arcObject.SetActive(false);
            var arc = Build.Add<ArcLauncher>(arcObject, ("m_origin", blaster.origin), ("m_projectilePrefab", prefab), ("m_fireSpeedY", 1f),
                ("m_fireSpeedZ", 2f), ("m_ammoCapacity", 5f), ("m_ammoRequirement", 1f), ("m_cooldown", 0f));
            arcObject.SetActive(true);
            EngineLoop.RunFor(0.1f);
            arc.TryFire();
            EngineLoop.RunFor(0.02f);
            // The arc's shot is picked out by attacker, since the forced bolt may still exist.
            var arcShot = System.Array.Find(Object.FindObjectsOfType<Munition>(), m => m.attacker == arc.gameObject);
            // Only the forward speed is checked, about the 2 set in m_fireSpeedZ.
            Assert.InRange(arcShot.GetComponent<Rigidbody>().velocity.z, 1.9f, 2.1f);

            // Cooldown starts at 1 with two upgrades down to 0.2 on a linear curve. One RampUp
            // gives 0.6, halfway from 1 to 0.2. Two more leave it at 0.2, not below. A Penalty
            // signal restores 1.
            var ramp = Build.Add<RampingLauncher>(new GameObject("Ramp"), ("m_cooldown", 1f), ("m_upgradeCount", 2), ("m_minCooldown", 0.2f),
                ("m_rampingCurve", AnimationCurve.Linear(0, 0, 1, 1)));
            EngineLoop.RunFor(0.1f);
            ramp.RampUp();
            Assert.Equal(0.6f, ramp.cooldown, 3);
            ramp.RampUp();
            ramp.RampUp();
            Assert.Equal(0.2f, ramp.cooldown, 3);
            SignalManager.Instance.EmitSignal("Penalty");
            Assert.Equal(1f, ramp.cooldown, 3);
        }

        private static void Zap() => Press(TiltFive.Input.WandButton.Y);

        [Fact]
        public void TheMortarShellBurstsWhereItLandsLeavingItsTrailAndTheRepeatersArcMarksWhereItsPelletsLand()
        {
            StartRound();
            // Wand button A fires the mortar. Within 0.3 s the shell is gone and one burst exists.
            // The trail now has no parent, so it was detached from the shell.
            Press(TiltFive.Input.WandButton.A);
            EngineLoop.RunFor(0.3f);
            Assert.Contains("sound: SE_Mortar", Output.ToString());
            Assert.Equal(0, Count("MortarShell(Clone)"));
            Assert.Equal(1, Count("ShellBurst(Clone)"));
            Assert.Null(GameObject.Find("Trail").transform.parent);
            // The arc reticle sits on the ground (y 0) and just short of z 0, marking where the
            // pellets land.
            var landing = GameObject.Find("ArcReticle").transform.position;
            Assert.Equal(0f, landing.y, 2);
            Assert.InRange(landing.z, -0.15f, 0f);
        }

        [Fact]
        public void TwoZapsShoveThenBurstABarrelWhoseBlastKillsTheWalkerAndBurstsTheOtherBarrel()
        {
            StartRound();
            // Pitch 3° and yaw 10.7° point at Barrel1. The RunUntil times are set so each zap
            // meets the barrel where it is expected.
            Aim(3f, 10.7f);
            RunUntil(8.2f);
            Zap();
            var barrel = GameObject.Find("Barrel1");
            Assert.Contains("sound: SE_Zap", Output.ToString());
            // The first zap only shoves the barrel to between 0.46 and 0.6 in z. The second bursts
            // it, and its blast kills the walker and bursts Barrel2, which makes two explosions
            // and the 100 points.
            Assert.InRange(barrel.transform.position.z, 0.46f, 0.6f);
            RunUntil(8.65f);
            Zap();
            EngineLoop.RunFor(0.5f);
            Assert.Equal(0, Count("Barrel1") + Count("Barrel2") + Count("CyborgWalker(Clone)"));
            Assert.Equal(2, Count("Explosion(Clone)"));
            Assert.Contains("text PointsText(Clone): 100", Output.ToString());
            Assert.Equal(new Color(1f, 0.5f, 0f), GameObject.Find("Scrap(Clone)").GetComponent<ParticleSystem>().main.startColor.color);
        }

        [Fact]
        public void AZappedWalkerPunchesFlashesAndSparksAndItsPickupPuffsInAndSendsTheSecondsShownToTheClock()
        {
            StartRound();
            Aim(-1.6f, 0f);
            RunUntil(7f);
            // Unity's Random is seeded before the zap, so any random choice in the hit reaction
            // repeats from run to run.
            Random.InitState(1);
            // Here the button is held for 0.05 s rather than pressed through Zap.
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Y, true);
            EngineLoop.RunFor(0.05f);
            var walker = GameObject.Find("CyborgWalker(Clone)");
            Assert.Equal("HitFlash", walker.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.NotEqual(Vector3.one, walker.transform.localScale);
            Assert.Equal(1, Count("HitSparks(Clone)"));
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Y, false);
            EngineLoop.RunFor(0.25f);
            var pickup = Object.FindObjectOfType<TimerUp>(true).gameObject;
            // The dropped pickup starts inactive with one puff beside it. After 1 s it is active,
            // and the timer-cycle sound has played.
            Assert.False(pickup.activeSelf);
            Assert.Equal(1, Count("PickupPuff(Clone)"));
            EngineLoop.RunFor(1f);
            Assert.True(pickup.activeSelf);
            Assert.Contains("sound: SE_TimerCycle", Output.ToString());
            float before = global::Timer.Instance.time;
            Aim(2.1f, 0f);
            Zap();
            // shown is read right after the zap. Over 1.5 s the clock must gain between shown - 2
            // and shown, since it keeps counting down meanwhile. For shown = 5, that is a gain of
            // 3 to 5.
            int shown = Object.FindObjectOfType<TimerUpText>().TimerIncrease;
            Assert.Contains("text TimerUpText(Clone): +" + shown, Output.ToString());
            EngineLoop.RunFor(1.5f);
            Assert.InRange(global::Timer.Instance.time - before, shown - 2f, shown);
        }

        [Fact]
        public void TheShooterWarpsInThenAHitShakesItLightsItAndSetsItSparkingAndItsFallGetsTheCommentator()
        {
            StartRound();
            RunUntil(12.7f);
            var shooter = GameObject.Find("CyborgShooter(Clone)");
            // At 12.7 s the shooter is still warping in, with its collider and label off. By 13.9
            // s the collider is on.
            Assert.False(shooter.GetComponent<BoxCollider>().enabled);
            Assert.False(shooter.transform.Find("Label").gameObject.activeSelf);
            RunUntil(13.9f);
            Assert.True(shooter.GetComponent<BoxCollider>().enabled);
            Aim(0f, 14f);
            Pull(0.1f);
            EngineLoop.RunFor(0.25f);
            // One hit turns the material red, twists its yaw off zero, and enables and rescales
            // the Sparks child. The later 1.3 s charged pull brings it down and triggers the
            // commentary.
            Assert.Equal(Color.red, shooter.GetComponent<MeshRenderer>().sharedMaterial.color);
            Assert.NotEqual(0f, shooter.transform.eulerAngles.y);
            var sparks = shooter.transform.Find("Sparks");
            Assert.True(sparks.GetComponent<MuzzleFlashAnimate>().enabled);
            Assert.NotEqual(Vector3.one, sparks.localScale);
            Pull(1.3f);
            EngineLoop.RunFor(0.5f);
            Assert.Contains("sound: ZyBorgIntruders_Commentary_ShooterDown", Output.ToString());
        }

        [Fact]
        public void AShooterHitAgainMidShakeSettlesBackFacingAhead()
        {
            StartRound();
            RunUntil(13.9f);
            var shooter = GameObject.Find("CyborgShooter(Clone)").transform;
            Aim(0f, 14f);
            Pull(0.1f);
            EngineLoop.RunFor(0.12f);
            // The second pull lands 0.12 s after the first, during the shake. A second later HP
            // must read 2 and the rotation must be within 0.1° of identity.
            Pull(0.1f);
            EngineLoop.RunFor(1f);
            Assert.Equal(2, shooter.GetComponent<Health>().HP);
            Assert.True(Quaternion.Angle(Quaternion.identity, shooter.rotation) < 0.1f);
        }

        [Fact]
        public void TheMetersFollowShotsAndChargeTheLaserReticleTurnsRedAndTheChargedShotSweepsItsWay()
        {
            StartRound();
            var weapon = GameObject.Find("Blaster").transform;
            Pull(0.1f);
            EngineLoop.RunFor(0.3f);
            // After one 0.1 s shot, the ammo meter's texture offset y is between 0.47 and 0.48.
            Assert.InRange(weapon.Find("AmmoMeter").GetComponent<MeshRenderer>().sharedMaterial.mainTextureOffset.y, 0.47f, 0.48f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            // Holding the trigger for 1.2 s charges the blaster, turning the charge meter cyan and
            // the laser ring red. On release, the charged bolt is kinematic.
            EngineLoop.RunFor(1.2f);
            Assert.Equal(Color.cyan, weapon.Find("ChargeMeter").GetComponent<MeshRenderer>().sharedMaterial.color);
            Assert.Equal(Color.red, weapon.Find("Laser/LaserHit/Ring").GetComponent<MeshRenderer>().sharedMaterial.color);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(0.05f);
            Assert.True(GameObject.Find("ChargedBolt(Clone)").GetComponent<Rigidbody>().isKinematic);
        }

        [Fact]
        public void TheDodgeHintGoesOnceTheHeadRises()
        {
            StartRound();
            Assert.True(GameObject.Find("DodgeText").activeSelf);
            // Raising the head from 0.5 to 0.7 must remove DodgeText and set the static hasDodged.
            Host.SetGlassesPose(PlayerIndex.One, new Vector3(0, 0.7f, -0.6f), Quaternion.identity);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(0, Count("DodgeText"));
            Assert.True(DodgeText.hasDodged);
        }

        [Fact]
        public void AHitHoldsTheBossTheLevelsGameEnderEndsTheRoundAndTheBossesFallBlowsTheBarrelsAway()
        {
            StartRound();
            RunUntil(14f);
            // The drone and the shooter are destroyed so the boss can arrive. Pitch -13.8° aims
            // the zap at it at 17.6 s.
            GameObject.Find("Drone(Clone)").GetComponent<Health>().Destroy(0f, new GameObject("Caller"));
            GameObject.Find("CyborgShooter(Clone)").GetComponent<Health>().Destroy(0f, new GameObject("Caller"));
            Aim(-13.8f, 0f);
            RunUntil(17.6f);
            Zap();
            var boss = GameObject.Find("Boss(Clone)").transform;
            var held = boss.position;
            // The boss stays still for 0.6 s after the hit and has moved again by 1.2 s.
            EngineLoop.RunFor(0.6f);
            Assert.Equal(held, boss.position);
            EngineLoop.RunFor(0.6f);
            Assert.NotEqual(held, boss.position);

            // By 38 s the level's GameEnder has spawned and the time's-up text and PostGame sound
            // are out. Destroying the boss then puffs both barrels away.
            RunUntil(38f);
            Assert.Equal(1, Count("GameEnder(Clone)"));
            Assert.Contains("sound: PostGame", Output.ToString());
            Assert.Contains("TIME'S", Output.ToString());
            boss.GetComponent<Health>().Destroy(0f, new GameObject("Caller"));
            EngineLoop.RunFor(1f);
            Assert.Equal(2, Count("BarrelPuff(Clone)"));
            Assert.Equal(0, Count("Barrel1") + Count("Barrel2"));
        }

        [Fact]
        public void AHitStopsTheGallerysSaucerOnItsTrackForASecond()
        {
            // This scene is the stages gallery. The hit disables the saucer's spline animator,
            // which is enabled again a second later.
            StartRound("ActionShooterStages");
            Aim(-14f, 0f);
            RunUntil(13.64f);
            Pull(0.15f);
            EngineLoop.RunFor(0.4f);
            var track = GameObject.Find("Saucer").GetComponent<SplineKitPro.SKSplineAnimator>();
            Assert.False(track.enabled);
            EngineLoop.RunFor(1f);
            Assert.True(track.enabled);
        }
    }
}
