// The ActionShooter scene ("ZyBorg Intruders"): the round, the Flow, the player's charge blaster on the wand with its
// ammo display, the player's head (PlayerCollider, a visor that flashes on a hit) as the glasses' pose object, the
// cyborg level (CyborgLevelReader with its CyborgLevelInfo: walkers and a shooter spawned at the despawners), the
// behaviour-tree wave spawner prefab (a drone wave, then a boss that broadcasts BossDefeated) and their paths.
// ActionShooterStages: the round with the stage shooting gallery (ActionShooter.Spawner) instead of the cyborgs.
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
        };

        [Scene("ActionShooter")]
        public static void ActionShooter()
        {
            var round = Round.Add("ActionShooter", 45f, 1, ActionShooterSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            var flow = ShooterFlow(round, true);

            var despawners = new[] { Despawner("Despawner Left Far", new Vector3(-0.35f, 0.05f, 1f)), Despawner("Despawner Left Near", new Vector3(-0.35f, 0.05f, -0.3f)),
                Despawner("Despawner Center Far", new Vector3(0f, 0.05f, 1f)), Despawner("Despawner Center Near", new Vector3(0f, 0.05f, -0.3f)),
                Despawner("Despawner Right", new Vector3(0.35f, 0.05f, 0.9f)) };
            var walker = Cyborg("CyborgWalker", pointsText, 1, 100, 0.2f);
            walker.AddComponent<NavMeshAgent>();
            var walk = PulseController("Walker");
            walk.AddParameter("ActionState", AnimatorControllerParameterType.Int);
            Add<CyborgWalker>(walker, ("animator", Animator(Obj("Model", walker.transform), walk)));
            var shooter = Cyborg("CyborgShooter", pointsText, 4, 250, 0.2f);
            var gun = Obj("Gun", shooter.transform, new Vector3(0, 0.1f, 0));
            var enemyBolt = Bolt("EnemyBolt", 1, "Untagged");
            var helper = Add<CyborgShooterHelper>(gun, ("ammo", enemyBolt.gameObject), ("spawnDistance", 0.15f), ("fireSpeed", 1.5f));
            Add<CyborgShooter>(shooter, ("aimingPart", helper), ("timeWaitingToShoot", 3f), ("dotProduct", 0.999f));

            SpawnableCyborgEnemy Enemy(GameObject prefab, CyborgDespawner from, CyborgDespawner to, float after, float speed) =>
                new SpawnableCyborgEnemy { spawningObject = prefab, spawnOrigin = from.transform.position, spawnDestination = to.transform.position, timeToSpawn = after, speedMovement = speed };
            var level = ScriptableObject.CreateInstance<CyborgLevelInfo>();
            level.name = "CyborgLevel1";
            level.itemsToSpawn = new[]
            {
                new SpawnableCyborgGroupEnemy { timeSpawning = 1f, enemy = new[] { Enemy(walker, despawners[2], despawners[3], 0f, 0.25f), Enemy(walker, despawners[0], despawners[1], 3f, 0.25f) } },
                new SpawnableCyborgGroupEnemy { timeSpawning = 3f, enemy = new[] { Enemy(shooter, despawners[4], despawners[4], 0f, 3f), Enemy(walker, despawners[2], despawners[3], 6f, 0.3f) } },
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
            Wave(waves.transform, "Wave 2 Boss", Drone("Boss", pointsText, 3, 500, true), bossPath, 1f);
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
            var timerUp = Prefab("TimerUpText");
            timerUp.AddComponent<TMPro.TextMeshPro>();
            Add<TimerUpText>(timerUp, ("m_RiseTime", 0.5f), ("m_WaitTime", 0.3f), ("m_AbsorbTime", 0.3f), ("m_TimerUpSound", "SFX_TimerUp"));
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
            Add<StageSpawner>(Obj("Stage Spawner", null, new Vector3(0, 0, 0.5f)), ("m_resetDelay", 0.5f), ("m_spawnDelay", 0.2f), ("m_moveSpeed", 2f),
                ("m_startOffset", new Vector3(0, -1f, 0)), ("m_endOffset", new Vector3(0, -1f, 0)), ("m_timerUpTextPrefab", timerUp.GetComponent<TimerUpText>()),
                ("m_bonusTextPrefab", pointsText), ("m_stages", stages), ("m_accuracyBonusScale", 50));
        }

        /// <summary>The Flow, the player's head (on the main camera, player one's glasses view; hit by enemy shots) and the charge blaster on the wand:
        /// the cyborg game reads the trigger's axis (WeaponInputMulti: press, hold to charge, release), the gallery its button.</summary>
        private static Flow ShooterFlow(RoundParts round, bool multi)
        {
            round.Camera.transform.position = new Vector3(0, 0.5f, -0.6f);
            var head = Obj("Player Head", round.Camera.transform);
            head.tag = "Player";
            head.AddComponent<SphereCollider>().radius = 0.12f;
            head.GetComponent<SphereCollider>().isTrigger = true;
            head.AddComponent<Rigidbody>().isKinematic = true;
            head.AddComponent<PlayerCollider>();
            // The visor flashes red while a hit's penalty lasts.
            var visor = Obj("HitFlash", head.transform, new Vector3(0, 0, 0.05f));
            var visorRenderer = visor.AddComponent<MeshRenderer>();
            visorRenderer.material = new Material(Shader.Find("Standard")) { name = "HitFlash", color = new Color(1, 0, 0, 0) };
            visorRenderer.enabled = false;
            Add<FlashOnPenalty>(visor, ("m_flashColor", new Color(1, 0, 0, 0.6f)), ("m_fadeToTime", 0.1f), ("m_waitTime", 0.3f), ("m_fadeBackTime", 0.3f), ("m_hidden", true));

            var weapon = Obj("Blaster", round.Wands[0]);
            var muzzle = Obj("Muzzle", weapon.transform, new Vector3(-0.05f, 0, 0.05f));
            var muzzle2 = Obj("Muzzle 2", weapon.transform, new Vector3(0.05f, 0, 0.05f));
            var orb = Obj("ChargeOrb", weapon.transform, new Vector3(0, 0, 0.08f), active: false);
            var particles = Obj("ChargeParticles", weapon.transform, active: false).AddComponent<ParticleSystem>();
            var reticle = Obj("Reticle", weapon.transform, new Vector3(0, 0, 0.5f));
            var blaster = Add<ChargeLauncher>(weapon, ("m_cooldown", 0.2f), ("m_origin", muzzle.transform), ("m_extraOrigin", muzzle2.transform), ("m_spawnDistance", 0.05f),
                ("m_reticleTransform", reticle.transform), ("m_ammoCapacity", 20f), ("m_reloadTime", 1f), ("m_fireSound", "SE_Blaster"), ("m_errorSound", "SE_NoAmmo"),
                ("m_reloadSound", "SE_Reload"), ("m_projectilePrefab", Bolt("Bolt", 1, "PlayerMunition")), ("m_fireSpeed", 4f), ("m_ammoRequirement", 1f),
                ("m_chargedProjectilePrefab", Bolt("ChargedBolt", 3, "PlayerMunition")), ("m_minChargeTime", 0.3f), ("m_timeToCharge", 1f), ("m_chargeParticles", particles),
                ("m_chargeOrb", orb.transform), ("m_minOrbScale", 0.01f), ("m_maxOrbScale", 0.04f), ("m_chargeSound", "SE_Charge"), ("m_chargedFireSound", "SE_BlasterCharged"),
                ("m_chargedAmmoRequirement", 3f), ("playerNumber", TiltFive.PlayerIndex.One));
            if (multi)
                Add<WeaponInputMulti>(weapon, ("m_fireButton", InputEvent.eID.TRIGGER), ("m_secondaryFireButton", InputEvent.eID.TRIGGER), ("m_reloadButton", InputEvent.eID.BUTTON_X),
                    ("m_type", WeaponInputMulti.eWeaponType.Charged), ("useFloatTrigger", true), ("triggerValue", 0.6f), ("PlayerNumber", 1));
            else
                Add<WeaponInput>(weapon, ("m_fireButton", InputEvent.eID.BUTTON_TRIGGER), ("m_secondaryFireButton", InputEvent.eID.BUTTON_TRIGGER),
                    ("m_reloadButton", InputEvent.eID.BUTTON_X), ("m_type", WeaponInput.eWeaponType.Standard));
            // The desk build's debug keys: F tries to fire, R reloads.
            Add<RCDebugFire>(weapon, ("weapon", (Weapon)blaster), ("tryToFireKey", KeyCode.F), ("reloadKey", KeyCode.R));
            var ammo = Obj("AmmoDisplay", weapon.transform, new Vector3(0, 0.05f, 0));
            Obj("Ammo", ammo.transform).AddComponent<TMPro.TextMeshPro>();
            Add<AmmoDisplay>(ammo, ("m_weapon", (Weapon)blaster));

            return Add<Flow>(Obj("Flow"), ("m_weapon", weapon.transform), ("m_bonusTextPrefab", round.PointsTextPrefab.GetComponent<PointsText>()),
                ("m_resultsDelay", 1f), ("instructions", round.Instructions));
        }

        private static CyborgDespawner Despawner(string name, Vector3 position)
        {
            var go = Obj(name, null, position);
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
            Add<ScoreTarget>(go, ("m_ScoreMode", ScoreTarget.eScoreMode.OnDestroy), ("m_PointsTextPrefab", pointsText), ("m_Points", points), ("m_CallerTag", ""));
            Add<AudioReaction>(go, ("m_origin", go.GetComponent<Health>()), ("m_HPComparison", DamageReaction.eComparison.Any),
                ("m_reactSounds", new[] { new AudioReaction.ReactSound { name = "SE_CyborgHit", volume = 1f } }));
            Obj("Label", go.transform, new Vector3(0, 0.2f, 0)).AddComponent<TMPro.TextMeshPro>().text = name;
            return go;
        }

        private static Munition Bolt(string name, int damage, string tag)
        {
            var bolt = Prefab(name);
            bolt.tag = tag;
            bolt.AddComponent<SphereCollider>().radius = 0.03f;
            bolt.AddComponent<Rigidbody>().useGravity = false;
            Add<DestroyOnCollide>(bolt, ("m_delay", 0f), ("m_callerTag", ""));
            Add<TimedDestroy>(bolt, ("m_Lifetime", 2f));
            return Add<Munition>(bolt, ("m_damage", damage), ("m_reactions", new ReactProperties[0]));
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
            var spawnEffect = Prefab(name + " Effect");
            spawnEffect.AddComponent<ParticleSystem>();
            Add<TimedDestroy>(spawnEffect, ("m_Lifetime", 1f));
            Add<SpawnAction>(Obj(name, waves), ("m_prefab", prefab), ("m_spawnEffect", spawnEffect), ("m_spawnTime", 0.5f), ("m_startDelay", startDelay),
                ("m_type", SpawnAction.eActionType.NewGroup), ("m_possiblePaths", new[] { path }), ("m_commands", new AICommand[0]));
        }
    }
}
