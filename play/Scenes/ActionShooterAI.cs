// ActionShooterAI: the ActionShooter round (Flow, the player's head and charge blaster) with one behaviour-tree wave: a
// turret spawned by SpawnAction with Attack commands. Its tree (the task list the asset would hold, run in sequence and
// restarted when complete) reads the next command, aims its ShootingAI gun at a target picked from its Targets, locks,
// shoots, leaves aim and plays its fire animation: GetOwner, Alive, GetHP, GetCommandData, AddInt/AddFloat/Add,
// CommandEquals, GetRandomArrayElement, Aim, Lock, Shoot, ExitAim, PlayAnimation.
using ActionShooter;
using BehaviorDesigner.Runtime;
using CustomLorvavioScript;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        [Scene("ActionShooterAI")]
        public static void ActionShooterAI()
        {
            var round = Round.Add("ActionShooter", 45f, 1, ActionShooterSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            var flow = ShooterFlow(round, true);
            var level = ScriptableObject.CreateInstance<CyborgLevelInfo>();
            level.itemsToSpawn = new SpawnableCyborgGroupEnemy[0];
            Set(flow, "cyborgLevelReader", Add<CyborgLevelReader>(Obj("CyborgLevelReader"), ("levelInfo", level), ("spawnerPlaces", new CyborgDespawner[0])));

            var spawnControl = Prefab("SpawnControl");
            var waves = Obj("Waves", spawnControl.transform);
            var path = Obj("Turret Post");
            var post = Obj("Point 0", path.transform, new Vector3(0, 0.3f, 0.6f));
            post.transform.rotation = Quaternion.Euler(0, 180f, 0);
            var commands = new[]
            {
                new AICommand { type = AICommand.eCommandType.Attack, fVal = 3f, fVal2 = 2.5f, vVal = new Vector3(0, 0.01f, 0) },
                new AICommand { type = AICommand.eCommandType.Attack, fVal = 3f, fVal2 = 1.5f, vVal = new Vector3(0, 0.01f, 0) },
            };
            var spawnEffect = Prefab("Turret Effect");
            spawnEffect.AddComponent<ParticleSystem>();
            Add<TimedDestroy>(spawnEffect, ("m_Lifetime", 1f));
            Add<SpawnAction>(Obj("Turret Wave", waves.transform), ("m_prefab", Turret(pointsText)), ("m_spawnEffect", spawnEffect), ("m_spawnTime", 0.5f),
                ("m_startDelay", 1f), ("m_type", SpawnAction.eActionType.NewGroup), ("m_possiblePaths", new[] { Add<SpawnPath>(path, ("m_points", new[] { post.transform })) }),
                ("m_commands", commands), ("m_loopCommands", true));
            Set(flow, "m_spawnControlPrefab", Add<SpawnControl>(spawnControl, ("m_waveRoot", waves.transform)));
        }

        /// <summary>A push-pop turret: body with HP and points, a gun joint (ShootingAI, Launcher firing enemy bolts), a model
        /// (AnimationController) and the tree whose tasks run one Attack command per pass.</summary>
        private static GameObject Turret(PointsText pointsText)
        {
            var turret = Cyborg("Turret", pointsText, 3, 400, 0.2f);
            var gun = Obj("Gun", turret.transform, new Vector3(0, 0.1f, 0));
            var muzzle = Obj("Muzzle", gun.transform, new Vector3(0, 0, 0.15f));
            var launcher = Add<Launcher>(gun, ("m_cooldown", 0.5f), ("m_origin", muzzle.transform), ("m_spawnDistance", 0.05f), ("m_ammoCapacity", 100f),
                ("m_fireSound", "SE_Blaster"), ("m_projectilePrefab", Bolt("TurretBolt", 1, "Untagged")), ("m_fireSpeed", 2f), ("m_ammoRequirement", 1f));
            Add<ShootingAI>(gun, ("m_aimJoint", gun.transform), ("m_weapon", (Weapon)launcher), ("m_health", turret.GetComponent<Health>()), ("m_maxDistance", 3f),
                ("m_maxDamageReactHP", 1));
            var model = Obj("Model", turret.transform);
            var anim = PulseController("Turret");
            anim.AddParameter("Action", AnimatorControllerParameterType.Int);
            Animator(model, anim);
            Add<AnimationController>(model, ("m_dataname", "Data/ActionShooter/TurretAnimations"));

            var tree = turret.AddComponent<BehaviorTree>();
            tree.enabled = false;
            tree.restartWhenComplete = true;
            tree.SetVariable("Commands", new SharedAICommandArray());
            tree.SetVariable("LoopCommands", new SharedBool());
            tree.SetVariable("LoopStartIndex", new SharedInt());
            tree.SetVariable("Waypoints", new SharedTransformArray());
            tree.SetVariable("WaypointIndex", new SharedInt());
            tree.SetVariable("MoveDirection", new SharedInt { Value = 1 });
            tree.SetVariable("Moving", new SharedBool());
            tree.SetVariable("CommandIndex", new SharedInt());
            tree.SetVariable("Targets", new SharedTransformArray { Value = new[] { GameObject.Find("Player Head").transform } });
            T V<T>(string n) where T : SharedVariable, new() => new T { Name = n, IsShared = true };
            tree.SetTasks(
                new GetOwner { storeValue = V<SharedGameObject>("Self") },
                new Alive(),
                new GetHP { m_result = V<SharedInt>("HP") },
                new GetCommandData { commands = V<SharedAICommandArray>("Commands"), commandIndex = V<SharedInt>("CommandIndex"), commandValue = V<SharedCommandType>("Command"),
                    floatValue = V<SharedFloat>("AimTime"), floatValue2 = V<SharedFloat>("LockExtra"), vector3Value = V<SharedVector3>("Step"),
                    loopCommands = V<SharedBool>("LoopCommands"), loopStartIndex = V<SharedInt>("LoopStartIndex") },
                new AddInt { Value1 = V<SharedInt>("CommandIndex"), Value2 = new SharedInt { Value = 1 }, Result = V<SharedInt>("CommandIndex") },
                new AddFloat { Value1 = V<SharedFloat>("LockExtra"), Value2 = new SharedFloat { Value = 0.5f }, Result = V<SharedFloat>("LockTime") },
                new Add { value1 = V<SharedVector3>("AimOffset"), value2 = V<SharedVector3>("Step"), result = V<SharedVector3>("AimOffset") },
                new CommandEquals { Value1 = V<SharedCommandType>("Command"), Value2 = new SharedCommandType { Value = AICommand.eCommandType.Attack } },
                new GetRandomArrayElement { array = V<SharedTransformArray>("Targets"), currentIndex = V<SharedInt>("TargetIndex"), storeGameObject = V<SharedGameObject>("Target") },
                new Aim { target = V<SharedGameObject>("Target"), speed = new SharedFloat { Value = 6f }, precision = new SharedFloat { Value = 3f }, maxDuration = V<SharedFloat>("AimTime") },
                new Lock { duration = V<SharedFloat>("LockTime") },
                new Shoot { target = V<SharedGameObject>("Target"), exitAimOnFire = new SharedBool() },
                new ExitAim(),
                new PlayAnimation { m_animationName = new SharedString { Value = "Fire" } });
            Add<GroundDetector>(turret, ("m_castOffset", new Vector3(0, -0.15f, 0)), ("m_radius", 0.02f));
            Add<PushPopController>(turret, ("m_minReactTime", 0f), ("m_flying", true));
            return turret;
        }
    }
}
