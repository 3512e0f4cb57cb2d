// The ActionShooter scene ("ZyBorg Intruders"): the round, the Flow, each player's charge blaster on the wand with its
// ammo display, meters, laser and muzzle flash, player one's mortar, repeater and zapper, each player's head
// (PlayerCollider, a visor that flashes on a hit; player one's the dodge hint) as the glasses' pose object, the hits
// counter, the cyborg level (CyborgLevelReader with its CyborgLevelInfo: walkers and a shooter spawned at the
// despawners, then the game ender), their hit reactions and spawners, the fuel barrels, the behaviour-tree wave spawner
// prefab (a drone wave, then a boss that broadcasts BossDefeated) and their paths.
// ActionShooterStages: the round with the stage shooting gallery (ActionShooter.Spawner) and a saucer instead of the
// cyborgs.
using ActionShooter;
using StageSpawner = ActionShooter.Spawner;
using BehaviorDesigner.Runtime;
using CustomLorvavioScript;
using UnityEngine;
using UnityEngine.AI;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        public static readonly string[] ActionShooterSounds =
        {
            "Instructions", "ZyBorgIntruders_Commentary_General", "ZyBorgIntruders_Commentary_Penalty", "ZyBorgIntruders_Commentary_Wave",
            "AU_Sigh", "SE_CyborgHit", "SE_Blaster", "SE_BlasterCharged", "SE_Charge", "SE_NoAmmo", "SE_Reload", "SFX_TimerUp",
            "SE_Mortar", "SE_Repeater", "SE_Zap", "SE_LaserFlash", "SE_TimerCycle", "SE_TimerHit", "ZyBorgIntruders_Commentary_ShooterDown",
        };

        [Scene("ActionShooter")]
        public static void ActionShooter()
        {
            var round = Round.Add("ActionShooter", 45f, 2, ActionShooterSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            var flow = ShooterFlow(round, true);
            // When the game exits, the score meter moves onto the end panel at twice its size.
            Add<MoveToPlaceAtEnd>(round.ScoreMeter.gameObject, ("parentReference", round.EndPanel.transform.parent), ("destination", new Vector3(0, 0.5f, 0.3f)),
                ("FinalRotation", Vector3.zero), ("ChangeScale", true), ("ChangeScaleVector", new Vector3(2, 2, 2)));

            var despawners = new[] { Despawner("Despawner Left Far", new Vector3(-0.35f, 0.05f, 1f)), Despawner("Despawner Left Near", new Vector3(-0.35f, 0.05f, -0.3f)),
                Despawner("Despawner Center Far", new Vector3(0f, 0.05f, 1f)), Despawner("Despawner Center Near", new Vector3(0f, 0.05f, -0.3f)),
                Despawner("Despawner Right", new Vector3(0.35f, 0.05f, 0.9f)) };
            var walker = Cyborg("CyborgWalker", pointsText, 1, 100, 0.2f);
            walker.AddComponent<NavMeshAgent>();
            var walk = PulseController("Walker");
            walk.AddParameter("ActionState", AnimatorControllerParameterType.Int);
            Add<CyborgWalker>(walker, ("animator", Animator(Obj("Model", walker.transform), walk)));
            // A hit punches the walker, flashes its body and throws sparks; its death leaves tinted scrap, and one walker in two
            // drops a time pickup.
            walker.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Walker" };
            Add<PunchReaction>(walker, ("m_origin", walker.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_duration", 0.2f),
                ("m_punchScaleStrength", new Vector3(0.3f, 0.3f, 0.3f)));
            Add<FlashReaction>(walker, ("m_origin", walker.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any),
                ("m_flashMaterial", new Material(Shader.Find("Standard")) { name = "HitFlash", color = new Color(1f, 1f, 0.6f) }), ("m_flashTime", 0.1f));
            Add<SpawnReaction>(walker, ("m_origin", walker.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_spawnPrefab", Effect("HitSparks", 0.5f)));
            Add<SpawnOnDeath>(walker, ("m_SpawnPrefab", Effect("Scrap", 1f)));
            Add<ParticleSpawnModifier>(walker, ("m_ParticleColor", new Color(1f, 0.5f, 0f)));
            Add<RandomSpawnOnDestroy>(walker, ("m_SpawnPrefab", TimePickup()), ("m_CallerTag", ""), ("m_chance", 2));
            var shooter = Cyborg("CyborgShooter", pointsText, 4, 250, 0.2f);
            var gun = Obj("Gun", shooter.transform, new Vector3(0, 0.1f, 0));
            var enemyBolt = Bolt("EnemyBolt", 1, "Untagged");
            var helper = Add<CyborgShooterHelper>(gun, ("ammo", enemyBolt.gameObject), ("spawnDistance", 0.15f), ("fireSpeed", 1.5f));
            Add<CyborgShooter>(shooter, ("aimingPart", helper), ("timeWaitingToShoot", 3f), ("dotProduct", 0.999f));
            // The shooter warps in (untouchable meanwhile); a hit shakes it and lights its glow, a damaged one sparks, and its
            // fall gets a line from the commentator.
            Add<SpawnedObject>(shooter, ("m_spawnEffect", Effect("ShooterWarp", 1f)), ("m_spawnTime", 0.5f), ("m_toggledBehaviours", new MonoBehaviour[0]),
                ("m_colliders", new Collider[] { shooter.GetComponent<BoxCollider>() }), ("m_toggledObjects", new[] { shooter.transform.Find("Label") }));
            var shooterHealth = shooter.GetComponent<Health>();
            Add<ShakeReaction>(shooter, ("m_origin", shooterHealth), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_duration", 0.3f),
                ("m_shakeRotStrength", new Vector3(0, 30f, 0)));
            shooter.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Shooter" };
            Add<ShaderReaction>(shooter, ("m_origin", shooterHealth), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_colorProperty", "_Color"),
                ("m_reactColor", Color.red), ("m_floatProperty", ""), ("m_flashTime", 0.2f));
            var sparks = Obj("Sparks", shooter.transform, new Vector3(0, 0.15f, 0)).AddComponent<MuzzleFlashAnimate>();
            sparks.enabled = false;
            Add<EnableReaction>(shooter, ("m_origin", shooterHealth), ("m_HPComparison", DamageReaction.eComparison.LessThan), ("m_HPTarget", 4),
                ("m_states", new[] { new EnableReaction.ComponentStates { component = sparks, enabled = true } }));
            Add<VOReaction>(shooter, ("m_origin", shooterHealth), ("m_HPComparison", DamageReaction.eComparison.EqualTo), ("m_HPTarget", 0),
                ("m_name", "ZyBorgIntruders_Commentary_ShooterDown"), ("m_channel", AudioManager.eChannel.VO), ("m_priority", AudioManager.ePriority.FORCE));

            SpawnableCyborgEnemy Enemy(GameObject prefab, CyborgDespawner from, CyborgDespawner to, float after, float speed) =>
                new SpawnableCyborgEnemy { spawningObject = prefab, spawnOrigin = from.transform.position, spawnDestination = to.transform.position, timeToSpawn = after, speedMovement = speed };
            var level = ScriptableObject.CreateInstance<CyborgLevelInfo>();
            level.name = "CyborgLevel1";
            level.itemsToSpawn = new[]
            {
                new SpawnableCyborgGroupEnemy { timeSpawning = 1f, enemy = new[] { Enemy(walker, despawners[2], despawners[3], 0f, 0.25f), Enemy(walker, despawners[0], despawners[1], 3f, 0.25f) } },
                new SpawnableCyborgGroupEnemy { timeSpawning = 3f, enemy = new[] { Enemy(shooter, despawners[4], despawners[4], 0f, 3f), Enemy(walker, despawners[2], despawners[3], 6f, 0.3f) } },
                // The level's last entry ends the round if the boss still stands.
                new SpawnableCyborgGroupEnemy { timeSpawning = 18f, enemy = new[] { Enemy(Prefab("GameEnder").AddComponent<CyborgGameEnder>().gameObject, despawners[2], despawners[2], 0f, 0f) } },
            };
            var reader = Add<CyborgLevelReader>(Obj("CyborgLevelReader"), ("levelInfo", level), ("spawnerPlaces", despawners));

            // The behaviour-tree waves: a drone crossing high along a path, then the boss.
            var paths = Obj("Paths");
            SpawnPath Path(string name, params Vector3[] points)
            {
                var go = Obj(name, paths.transform);
                var ts = new Transform[points.Length];
                for (int i = 0; i < points.Length; i++) ts[i] = Obj("Point " + i, go.transform, points[i]).transform;
                return Add<SpawnPath>(go, ("m_points", ts));
            }
            var high = Path("High", new Vector3(-0.6f, 0.6f, 0.8f), new Vector3(0f, 0.6f, 0.6f), new Vector3(0.6f, 0.6f, 0.8f));
            var bossPath = Path("Boss", new Vector3(0f, 0.6f, 1.2f), new Vector3(0f, 0.3f, 0.7f));
            var spawnControl = Prefab("SpawnControl");
            var waves = Obj("Waves", spawnControl.transform);
            Wave(waves.transform, "Wave 1", Drone("Drone", pointsText, 1, 150, false), high, 2f);
            // A hit on the boss holds its flight for a moment.
            var boss = Drone("Boss", pointsText, 3, 500, true);
            Add<TweenReaction>(boss, ("m_origin", boss.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_waitTime", 1f));
            Wave(waves.transform, "Wave 2 Boss", boss, bossPath, 1f);

            // The table, and two fuel barrels by the centre lane: a shot shoves one, a second bursts it, and the blast throws and
            // hurts what stands near (the other barrel too). Both blow away when the boss falls.
            Obj("Table", null, new Vector3(0, -0.05f, 0.3f)).AddComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 1.6f);
            var explosion = Effect("Explosion", 1f);
            Add<global::Explosion>(explosion, ("m_Radius", 0.35f), ("m_ExplosionForce", 1.5f), ("m_DamageDelay", 0.1f), ("m_Damage", 2), ("m_LayerMask", (LayerMask)~0));
            var puff = Effect("BarrelPuff", 1f);
            for (int i = 0; i < 2; i++)
            {
                var barrel = Obj("Barrel" + (i + 1), null, new Vector3(0.18f + i * 0.14f, 0.06f, 0.45f));
                barrel.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.12f, 0.08f);
                barrel.AddComponent<Rigidbody>();
                var health = Add<Health>(barrel, ("m_MaxHP", 2), ("m_DestroyOnDeath", true), ("m_DestroyWaitTime", 0.1f), ("m_CallerTag", ""), ("m_InvincibleTime", 0f));
                Add<PhysicsReaction>(barrel, ("m_origin", health), ("m_HPComparison", DamageReaction.eComparison.Any), ("m_reactionIndex", 0));
                Add<SpawnOnDestroy>(barrel, ("m_SpawnPrefab", explosion), ("m_CallerTag", ""));
                Add<DestroyOnSignal>(barrel, ("m_destroyEffect", puff), ("m_signal", "BossDefeated"), ("m_delay", 0.5f));
            }
            Set(flow, "m_spawnControlPrefab", Add<SpawnControl>(spawnControl, ("m_playerOrigin", round.Wands[0]), ("m_waveRoot", waves.transform), ("m_transitionTime", 1f),
                ("m_commentarySound", "ZyBorgIntruders_Commentary_Wave"), ("m_commentaryProbability", 100f)));
            Set(flow, "cyborgLevelReader", reader);
        }

        [Scene("ActionShooterStages")]
        public static void ActionShooterStages()
        {
            var round = Round.Add("ActionShooter", 45f, 1, ActionShooterSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            var flow = ShooterFlow(round, false);
            // One wave: a bonus drone late in the round (the round's waves are done only after it).
            var spawnControl = Prefab("SpawnControl");
            var waves = Obj("Waves", spawnControl.transform);
            var path = Obj("Bonus Path");
            var points = new[] { Obj("Point 0", path.transform, new Vector3(-0.6f, 0.6f, 0.8f)).transform, Obj("Point 1", path.transform, new Vector3(0.6f, 0.6f, 0.8f)).transform };
            Wave(waves.transform, "Bonus", Drone("Bonus Drone", pointsText, 1, 300, false), Add<SpawnPath>(path, ("m_points", points)), 25f);
            Set(flow, "m_spawnControlPrefab", Add<SpawnControl>(spawnControl, ("m_waveRoot", waves.transform)));
            var level = ScriptableObject.CreateInstance<CyborgLevelInfo>();
            level.itemsToSpawn = new SpawnableCyborgGroupEnemy[0];
            Set(flow, "cyborgLevelReader", Add<CyborgLevelReader>(Obj("CyborgLevelReader"), ("levelInfo", level), ("spawnerPlaces", new CyborgDespawner[0])));

            Obj("Table", null, new Vector3(0, -0.05f, 0.3f)).AddComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 1.6f);
            var stages = new StageSpawner.Stage[2];
            for (int s = 0; s < stages.Length; s++)
            {
                var root = Obj("Stage " + (s + 1), active: false);
                for (int i = 0; i <= s; i++)
                {
                    var block = Cyborg("Block " + i, pointsText, 1, 100, 0.1f, root.transform);
                    block.transform.localPosition = new Vector3(i * 0.3f, 0.15f, 0);
                }
                stages[s] = new StageSpawner.Stage { root = root.transform, par = 2 + s };
            }
            // A saucer loops over the gallery; a hit stops it on its track for a second.
            var loop = Obj("Saucer Path").AddComponent<SplineKitPro.SKSpline>();
            Obj("Point 0", loop.transform, new Vector3(-0.4f, 0.5f, 0.9f));
            Obj("Point 1", loop.transform, new Vector3(0.4f, 0.5f, 0.9f));
            var saucer = Obj("Saucer", null, new Vector3(-0.4f, 0.5f, 0.9f));
            saucer.AddComponent<BoxCollider>().size = new Vector3(0.15f, 0.05f, 0.15f);
            saucer.AddComponent<Rigidbody>().isKinematic = true;
            var track = saucer.AddComponent<SplineKitPro.SKSplineAnimator>();
            track.SplineGameObject = loop.gameObject;
            track.Speed = 0.2f;
            track.LoopMode = SplineKitPro.SKSplineAnimator.eLoopMode.PingPong;
            Add<SplineReaction>(saucer, ("m_origin", Add<Health>(saucer, ("m_MaxHP", 3), ("m_DestroyOnDeath", true), ("m_CallerTag", ""))),
                ("m_HPComparison", DamageReaction.eComparison.Any), ("m_waitTime", 1f));
            Add<StageSpawner>(Obj("Stage Spawner", null, new Vector3(0, 0, 0.5f)), ("m_resetDelay", 0.5f), ("m_spawnDelay", 0.2f), ("m_moveSpeed", 2f),
                ("m_startOffset", new Vector3(0, -1f, 0)), ("m_endOffset", new Vector3(0, -1f, 0)), ("m_timerUpTextPrefab", TimerUpTextPrefab()),
                ("m_bonusTextPrefab", pointsText), ("m_stages", stages), ("m_accuracyBonusScale", 50));
        }

        /// <summary>The Flow, and each player's head (the glasses' pose object, hit by enemy shots; player one's on the main
        /// camera, its glasses view) and charge blaster on the wand: the cyborg game reads the trigger's axis (WeaponInputMulti:
        /// press, hold to charge, release) for each player of its round, the gallery player one's button.</summary>
        private static Flow ShooterFlow(RoundParts round, bool multi)
        {
            var weapon = ShooterPlayer(round, 1, multi);
            if (round.Wands.Length > 1) ShooterPlayer(round, 2, multi);
            // The hits counter beside the clock takes the hit's AddCounter -1 (red for a second after each).
            var hits = Obj("HitCounter", round.Root.transform, new Vector3(0.6f, 0.3f, 0.5f));
            var digits = Obj("Hits", hits.transform).AddComponent<TMPro.TextMeshPro>();
            var info = new Counter.TypeInfo[(int)Counter.eType.TIMER + 1];
            info[(int)Counter.eType.COUNTER] = new Counter.TypeInfo { type = Counter.eType.COUNTER, text = digits };
            Add<Counter>(hits, ("m_data", new Counter.Data { type = Counter.eType.COUNTER, start = 0, end = -99, endSFX = "", warningLimit = 0, warningSFX = "" }),
                ("m_typeInfo", info), ("m_digits", digits), ("m_textColor", Color.white), ("m_textWarningColor", Color.red));
            return Add<Flow>(Obj("Flow"), ("m_weapon", weapon.transform), ("m_bonusTextPrefab", round.PointsTextPrefab.GetComponent<PointsText>()),
                ("m_resultsDelay", 1f), ("instructions", round.Instructions));
        }

        private static GameObject ShooterPlayer(RoundParts round, int player, bool multi)
        {
            string suffix = player == 1 ? "" : " " + player;
            GameObject head;
            if (player == 1)
            {
                round.Camera.transform.position = new Vector3(0, 0.5f, -0.6f);
                head = Obj("Player Head", round.Camera.transform);
            }
            else
            {
                head = Obj("Player Head" + suffix, null, new Vector3(0.3f, 0.5f, -0.6f));
                round.TiltFive.allPlayerSettings[player - 1].glassesSettings.headPoseCamera = head.AddComponent<Camera>();
            }
            head.tag = "Player";
            head.AddComponent<SphereCollider>().radius = 0.12f;
            head.GetComponent<SphereCollider>().isTrigger = true;
            head.AddComponent<Rigidbody>().isKinematic = true;
            head.AddComponent<PlayerCollider>();
            // Player two's head is there only when the lobby chose two players (MultiglassesInit turns it on).
            if (player == 2) round.Root.GetComponentInChildren<MultiglassesInit>().PlayerTwoObjects.Add(head);
            // The visor flashes red while a hit's penalty lasts.
            var visor = Obj("HitFlash" + suffix, head.transform, new Vector3(0, 0, 0.05f));
            var visorRenderer = visor.AddComponent<MeshRenderer>();
            visorRenderer.material = new Material(Shader.Find("Standard")) { name = "HitFlash", color = new Color(1, 0, 0, 0) };
            visorRenderer.enabled = false;
            Add<FlashOnPenalty>(visor, ("m_flashColor", new Color(1, 0, 0, 0.6f)), ("m_fadeToTime", 0.1f), ("m_waitTime", 0.3f), ("m_fadeBackTime", 0.3f), ("m_hidden", true));

            var weapon = Obj("Blaster" + suffix, round.Wands[player - 1]);
            var muzzle = Obj("Muzzle", weapon.transform, new Vector3(-0.05f, 0, 0.05f));
            var muzzle2 = Obj("Muzzle 2", weapon.transform, new Vector3(0.05f, 0, 0.05f));
            var orb = Obj("ChargeOrb", weapon.transform, new Vector3(0, 0, 0.08f), active: false);
            var particles = Obj("ChargeParticles", weapon.transform, active: false).AddComponent<ParticleSystem>();
            var reticle = Obj("Reticle", weapon.transform, new Vector3(0, 0, 0.5f));
            var blaster = Add<ChargeLauncher>(weapon, ("m_cooldown", 0.2f), ("m_origin", muzzle.transform), ("m_extraOrigin", muzzle2.transform), ("m_spawnDistance", 0.05f),
                ("m_reticleTransform", reticle.transform), ("m_ammoCapacity", 20f), ("m_reloadTime", 1f), ("m_fireSound", "SE_Blaster"), ("m_errorSound", "SE_NoAmmo"),
                ("m_reloadSound", "SE_Reload"), ("m_projectilePrefab", Bolt("Bolt", 1, "PlayerMunition")), ("m_fireSpeed", 4f), ("m_ammoRequirement", 1f),
                ("m_chargedProjectilePrefab", ChargedBolt()), ("m_minChargeTime", 0.3f), ("m_timeToCharge", 1f), ("m_chargeParticles", particles),
                ("m_chargeOrb", orb.transform), ("m_minOrbScale", 0.01f), ("m_maxOrbScale", 0.04f), ("m_chargeSound", "SE_Charge"), ("m_chargedFireSound", "SE_BlasterCharged"),
                ("m_chargedAmmoRequirement", 3f), ("playerNumber", (TiltFive.PlayerIndex)player), ("m_muzzleFlash", MuzzleFlash(muzzle.transform)), ("m_muzzleFlashTime", 0.1f));
            if (multi)
                Add<WeaponInputMulti>(weapon, ("m_fireButton", InputEvent.eID.TRIGGER), ("m_secondaryFireButton", InputEvent.eID.TRIGGER), ("m_reloadButton", InputEvent.eID.BUTTON_X),
                    ("m_type", WeaponInputMulti.eWeaponType.Charged), ("useFloatTrigger", true), ("triggerValue", 0.6f), ("PlayerNumber", player));
            else
                Add<WeaponInput>(weapon, ("m_fireButton", InputEvent.eID.BUTTON_TRIGGER), ("m_secondaryFireButton", InputEvent.eID.BUTTON_TRIGGER),
                    ("m_reloadButton", InputEvent.eID.BUTTON_X), ("m_type", WeaponInput.eWeaponType.Standard));
            // The desk build's debug keys: F tries to fire, R reloads.
            if (player == 1) Add<RCDebugFire>(weapon, ("weapon", (Weapon)blaster), ("tryToFireKey", KeyCode.F), ("reloadKey", KeyCode.R));
            var ammo = Obj("AmmoDisplay" + suffix, weapon.transform, new Vector3(0, 0.05f, 0));
            Obj("Ammo" + suffix, ammo.transform).AddComponent<TMPro.TextMeshPro>();
            Add<AmmoDisplay>(ammo, ("m_weapon", (Weapon)blaster));
            // The blaster's meters (the ammo strip scrolls, the charge lamp lights when full) and its aiming laser.
            Add<AmmoMeter>(Meter("AmmoMeter", weapon.transform), ("m_weapon", (Weapon)blaster), ("m_meterMin", 0f), ("m_meterMax", 0.5f), ("m_fireTweenTime", 0.1f),
                ("m_reloadTweenTime", 0.5f));
            Add<ChargeMeter>(Meter("ChargeMeter", weapon.transform), ("m_weapon", blaster), ("m_unchargedColor", Color.gray), ("m_chargedColor", Color.cyan),
                ("m_chargeTweenTime", 0.2f), ("m_fireTweenTime", 0.2f));
            Laser(weapon.transform, blaster, "");
            if (player > 1) return weapon;

            // The wand's other weapons, each on its button (X reloads them all): A lobs mortar shells (K too), B fires the
            // repeater (held: automatic) whose arc shows where its pellets land, Y zaps what the beam touches at once.
            var mortar = Obj("Mortar", round.Wands[0], new Vector3(0.06f, 0, 0));
            Add<ArcLauncher>(mortar, ("m_cooldown", 0.5f), ("m_origin", Obj("Muzzle", mortar.transform, new Vector3(0, 0, 0.05f)).transform), ("m_ammoCapacity", 6f),
                ("m_reloadTime", 1f), ("m_fireSound", "SE_Mortar"), ("m_errorSound", "SE_NoAmmo"), ("m_reloadSound", "SE_Reload"), ("m_reticleTransform", reticle.transform),
                ("m_projectilePrefab", Shell()), ("m_fireSpeedY", 1.5f), ("m_fireSpeedZ", 2.2f), ("m_ammoRequirement", 1f));
            WandInput(mortar, InputEvent.eID.BUTTON_A, WeaponInput.eWeaponType.Standard);
            var repeater = Obj("Repeater", round.Wands[0], new Vector3(-0.06f, 0, 0));
            var repeaterMuzzle = Obj("Muzzle", repeater.transform, new Vector3(0, 0, 0.05f));
            var pellet = Bolt("Pellet", 1, "PlayerMunition");
            pellet.GetComponent<Rigidbody>().useGravity = true;
            var launcher = Add<RampingLauncher>(repeater, ("m_cooldown", 0.6f), ("m_origin", repeaterMuzzle.transform), ("m_ammoCapacity", 30f), ("m_reloadTime", 1f),
                ("m_fireSound", "SE_Repeater"), ("m_errorSound", "SE_NoAmmo"), ("m_reloadSound", "SE_Reload"), ("m_reticleTransform", reticle.transform),
                ("m_projectilePrefab", pellet), ("m_fireSpeed", 2.5f), ("m_ammoRequirement", 1f), ("m_upgradeCount", 2), ("m_minCooldown", 0.2f),
                ("m_rampingCurve", AnimationCurve.Linear(0, 0, 1, 1)));
            WandInput(repeater, InputEvent.eID.BUTTON_B, WeaponInput.eWeaponType.Automatic);
            var arc = Obj("Arc", repeater.transform);
            Add<ProjectileArc>(arc, ("m_Launcher", (Launcher)launcher), ("m_LineRenderer", arc.AddComponent<LineRenderer>()),
                ("m_HitReticle", Obj("ArcReticle", arc.transform).transform), ("m_SegmentCount", 20), ("m_SegmentScale", 3), ("m_HitMask", (LayerMask)1), ("m_LaserOrigin", repeaterMuzzle.transform));
            var zapper = Obj("Zapper", round.Wands[0], new Vector3(0, -0.04f, 0));
            var zap = Prefab("Zap");
            zap.AddComponent<SphereCollider>().isTrigger = true;
            zap.GetComponent<SphereCollider>().radius = 0.05f;
            zap.AddComponent<Rigidbody>().isKinematic = true;
            Add<Munition>(zap, ("m_damage", 1), ("m_reactions", Shove));
            Add<TimedDestroy>(zap, ("m_Lifetime", 0.1f));
            Add<RaycastGun>(zapper, ("m_cooldown", 0.4f), ("m_origin", zapper.transform), ("m_ammoCapacity", 10f), ("m_fireSound", "SE_Zap"), ("m_reloadSound", "SE_Reload"),
                ("m_reticleTransform", reticle.transform), ("m_range", 3f), ("m_layerMask", (LayerMask)1), ("m_castRadius", 0.05f), ("m_munition", zap.GetComponent<Munition>()), ("m_hitEffect", Effect("ZapSpark", 0.5f)),
                ("m_muzzleFlash", MuzzleFlash(zapper.transform)), ("m_muzzleFlashTime", 0.1f));
            WandInput(zapper, InputEvent.eID.BUTTON_Y, WeaponInput.eWeaponType.Standard);
            // The hint under the visor goes once the player has dodged: head raised or pulled back.
            var dodge = Obj("DodgeText", head.transform, new Vector3(0, -0.05f, 0.1f));
            dodge.AddComponent<TMPro.TextMeshPro>().text = "Dodge the shots!";
            Add<DodgeText>(dodge, ("m_upperY", 0.55f), ("m_lowerZ", -0.6f));

            return weapon;
        }

        /// <summary>A time pickup: it puffs in, cycles its bonus seconds until shot, and the shot sends that many to the clock.</summary>
        private static GameObject TimePickup()
        {
            var pickup = Prefab("TimePickup");
            pickup.AddComponent<BoxCollider>().size = new Vector3(0.08f, 0.08f, 0.08f);
            pickup.AddComponent<Rigidbody>().isKinematic = true;
            // First, so it hides the pickup before the others start (a hidden Health would stay invincible).
            var effect = Prefab("PickupPuff");
            effect.AddComponent<ParticleSystem>();
            Add<PlaySpawnEffect>(pickup, ("m_spawnEffect", Add<SpawnEffect>(effect, ("m_lifetime", 1f))), ("m_appearDelay", 0.3f));
            Add<Health>(pickup, ("m_MaxHP", 1), ("m_DestroyOnDeath", true), ("m_DestroyWaitTime", 0f), ("m_CallerTag", ""), ("m_InvincibleTime", 0f));
            Obj("Value", pickup.transform, new Vector3(0, 0.06f, 0)).AddComponent<TMPro.TextMeshPro>();
            Add<TimerUp>(pickup, ("m_TimerUpTextPrefab", TimerUpTextPrefab()), ("m_TimerValues", new[] { 3, 5, 10 }), ("m_CycleRate", 0.5f), ("m_CycleSound", "SE_TimerCycle"),
                ("m_DestroySound", "SE_TimerHit"));
            Add<TimedDestroy>(pickup, ("m_Lifetime", 6f));
            return pickup;
        }

        private static TimerUpText TimerUpTextPrefab()
        {
            var timerUp = Prefab("TimerUpText");
            timerUp.AddComponent<TMPro.TextMeshPro>();
            return Add<TimerUpText>(timerUp, ("m_RiseTime", 0.5f), ("m_WaitTime", 0.3f), ("m_AbsorbTime", 0.3f), ("m_TimerUpSound", "SFX_TimerUp"));
        }

        private static void WandInput(GameObject weapon, InputEvent.eID button, WeaponInput.eWeaponType type)
        {
            Add<WeaponInput>(weapon, ("m_fireButton", button), ("m_secondaryFireButton", button), ("m_reloadButton", InputEvent.eID.BUTTON_X), ("m_type", type));
        }

        /// <summary>A muzzle flash, off until its weapon fires; it flickers while shown.</summary>
        private static Transform MuzzleFlash(Transform muzzle)
        {
            var flash = Obj("MuzzleFlash", muzzle, new Vector3(0, 0, 0.02f), active: false);
            flash.AddComponent<MuzzleFlashAnimate>();
            return flash.transform;
        }

        private static GameObject Meter(string name, Transform weapon)
        {
            var go = Obj(name, weapon, new Vector3(0, 0.03f, -0.03f));
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = name };
            return go;
        }

        /// <summary>An aiming laser: its beam, the hit reticle (grows on a target, turns when charged) and the reload prompt.</summary>
        private static Laser Laser(Transform parent, ChargeLauncher launcher, string flashSound)
        {
            var go = Obj("Laser", parent, new Vector3(0, 0, 0.05f));
            var hit = Obj("LaserHit", go.transform);
            Obj("Ring", hit.transform).AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Reticle", color = Color.white };
            return Add<Laser>(go, ("m_castRadius", 0.02f), ("m_maxDistance", 3f), ("m_layerMask", (LayerMask)1), ("m_laserBeam", go.AddComponent<LineRenderer>()),
                ("m_laserHit", hit.transform), ("m_hitColor", Color.red), ("m_hitExpandScale", 1.5f), ("m_chargeExpandScale", 1.5f), ("m_expandTime", 0.1f),
                ("m_chargeLauncher", launcher), ("m_reloadPrompt", Obj("ReloadPrompt", go.transform, active: false).transform), ("m_flashSound", flashSound));
        }

        /// <summary>An effect prefab: particles that remove themselves after their lifetime.</summary>
        private static GameObject Effect(string name, float lifetime)
        {
            var effect = Prefab(name);
            effect.AddComponent<ParticleSystem>();
            Add<TimedDestroy>(effect, ("m_Lifetime", lifetime));
            return effect;
        }

        /// <summary>The mortar's shell: it falls, bursts where it lands and leaves its trail behind.</summary>
        private static Munition Shell()
        {
            var shell = Bolt("MortarShell", 2, "PlayerMunition");
            shell.GetComponent<Rigidbody>().useGravity = true;
            Add<SpawnOnCollide>(shell.gameObject, ("m_spawnPrefab", Effect("ShellBurst", 1f)), ("m_requiredImpact", 0.5f));
            Obj("Trail", shell.transform).AddComponent<TrailRenderer>().time = 0.5f;
            // DetachTrailOnDestroy is internal to the game's assembly; the scene attaches it all the same.
            shell.gameObject.AddComponent(typeof(Munition).Assembly.GetType("Uno.DetachTrailOnDestroy"));
            return shell;
        }

        private static CyborgDespawner Despawner(string name, Vector3 position)
        {
            var go = Obj(name, null, position);
            go.layer = 2; // Ignore Raycast: aims and beams pass through the despawners' trigger boxes
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.1f, 0.1f, 0.1f);
            var systems = new ParticleSystem[4];
            foreach (CyborgDespawner.ParticleTypes t in System.Enum.GetValues(typeof(CyborgDespawner.ParticleTypes)))
            {
                systems[(int)t] = Obj(t + "Particles", go.transform).AddComponent<ParticleSystem>();
                var main = systems[(int)t].main;
                main.playOnAwake = false;
            }
            return Add<CyborgDespawner>(go, ("particleSys", systems), ("tolerance", 0.5f));
        }

        /// <summary>A shootable body: kinematic, with its HP, destroyed on death and scoring its points then.</summary>
        private static GameObject Cyborg(string name, PointsText pointsText, int hp, int points, float size, Transform parent = null)
        {
            var go = parent == null ? Prefab(name) : Obj(name, parent);
            go.AddComponent<BoxCollider>().size = new Vector3(size, 0.3f, size);
            go.AddComponent<Rigidbody>().isKinematic = true;
            Add<Health>(go, ("m_MaxHP", hp), ("m_DestroyOnDeath", true), ("m_DestroyWaitTime", 0.2f), ("m_CallerTag", ""), ("m_InvincibleTime", 0f));
            Add<ScoreTarget>(go, ("m_ScoreMode", ScoreTarget.eScoreMode.OnDeath), ("m_PointsTextPrefab", pointsText), ("m_Points", points), ("m_CallerTag", ""));
            Add<AudioReaction>(go, ("m_origin", go.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any),
                ("m_reactSounds", new[] { new AudioReaction.ReactSound { name = "SE_CyborgHit", volume = 1f } }));
            Obj("Label", go.transform, new Vector3(0, 0.2f, 0)).AddComponent<TMPro.TextMeshPro>().text = name;
            return go;
        }

        /// <summary>What the player's shots do to a body they hit that reacts with physics: a shove along the shot.</summary>
        private static ReactProperties[] Shove => new[] { new ReactProperties { label = "Shove", force = new Vector3(0, 0.2f, 0.3f),
            velocityAlignment = ReactProperties.AlignmentType.AlignWithMunition } };

        /// <summary>The charged shot sweeps its own way (a trigger that stops on what it meets), so no thin target is skipped.</summary>
        private static Munition ChargedBolt()
        {
            var bolt = Bolt("ChargedBolt", 3, "PlayerMunition");
            bolt.GetComponent<SphereCollider>().isTrigger = true;
            Add<FastMovingObject>(bolt.gameObject, ("m_layerMask", (LayerMask)1), ("m_castRadius", 0.03f), ("m_stopOnHit", true));
            return bolt;
        }

        private static Munition Bolt(string name, int damage, string tag)
        {
            var bolt = Prefab(name);
            bolt.tag = tag;
            bolt.AddComponent<SphereCollider>().radius = 0.03f;
            bolt.AddComponent<Rigidbody>().useGravity = false;
            Add<DestroyOnCollide>(bolt, ("m_delay", 0f), ("m_callerTag", ""));
            Add<TimedDestroy>(bolt, ("m_Lifetime", 2f));
            return Add<Munition>(bolt, ("m_damage", damage), ("m_reactions", Shove));
        }

        /// <summary>A push-pop drone whose tree walks it along its path: next waypoint, move there, twice.</summary>
        private static GameObject Drone(string name, PointsText pointsText, int hp, int points, bool boss)
        {
            var drone = Cyborg(name, pointsText, hp, points, 0.15f);
            if (boss) Add<BroadcastOnDestroy>(drone, ("m_signal", "BossDefeated"));
            var tree = CommandTree(drone);
            tree.SetVariable("Target", new SharedGameObject());
            tree.SetVariable("Moving", new SharedBool());
            var steps = new System.Collections.Generic.List<BehaviorDesigner.Runtime.Tasks.Task>();
            for (int i = 0; i < 2; i++)
            {
                steps.Add(new AddInt { Value1 = Shared<SharedInt>("WaypointIndex"), Value2 = Shared<SharedInt>("MoveDirection"), Result = Shared<SharedInt>("WaypointIndex") });
                steps.Add(new GetArrayElement { array = Shared<SharedTransformArray>("Waypoints"), index = Shared<SharedInt>("WaypointIndex"), storeGameObject = Shared<SharedGameObject>("Target") });
                steps.Add(new MoveTo { m_target = Shared<SharedGameObject>("Target"), m_speed = new SharedFloat { Value = 0.15f }, m_angularSpeed = new SharedFloat { Value = 180f } });
            }
            tree.SetTasks(steps.ToArray());
            Add<PushPopController>(drone, ("m_minReactTime", 0f), ("m_flying", true));
            return drone;
        }

        /// <summary>A behaviour tree, off until its spawner starts it, with the variables the AI command tasks share.</summary>
        private static BehaviorTree CommandTree(GameObject go)
        {
            var tree = go.AddComponent<BehaviorTree>();
            tree.enabled = false;
            tree.SetVariable("Commands", new SharedAICommandArray());
            tree.SetVariable("LoopCommands", new SharedBool());
            tree.SetVariable("LoopStartIndex", new SharedInt());
            tree.SetVariable("Waypoints", new SharedTransformArray());
            tree.SetVariable("WaypointIndex", new SharedInt());
            tree.SetVariable("MoveDirection", new SharedInt { Value = 1 });
            return tree;
        }

        private static T Shared<T>(string name) where T : SharedVariable, new() { return new T { Name = name, IsShared = true }; }

        private static void Wave(Transform waves, string name, GameObject prefab, SpawnPath path, float startDelay)
        {
            Add<SpawnAction>(Obj(name, waves), ("m_prefab", prefab), ("m_spawnEffect", Effect(name + " Effect", 1f)), ("m_spawnTime", 0.5f), ("m_startDelay", startDelay),
                ("m_type", SpawnAction.eActionType.NewGroup), ("m_possiblePaths", new[] { path }), ("m_commands", new AICommand[0]));
        }
    }
}
