// ActionShooterAI: the ActionShooter round (Flow, the player's head and charge blaster) with one behaviour-tree wave: a
// turret spawned by SpawnAction with Attack commands. Its tree (the task list the asset would hold, run in sequence and
// restarted when complete) reads the next command, aims its ShootingAI gun at a target picked from its Targets, locks,
// shoots, leaves aim and plays its fire animation: GetOwner, Alive, GetHP, GetCommandData, AddInt/AddFloat/Add,
// CommandEquals, GetRandomArrayElement, Aim, Lock, Shoot, ExitAim, PlayAnimation. The gun's laser shows while it aims
// and flashes as it locks; its bolts turn back when zapped; the turret keeps its command list (AIActionManager).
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
            var turret = Turret(pointsText);
            Add<AIActionManager>(turret, ("actions", new System.Collections.Generic.List<AICommand>(commands)));
            Add<SpawnAction>(Obj("Turret Wave", waves.transform), ("m_prefab", turret), ("m_spawnEffect", Effect("Turret Effect", 1f)), ("m_spawnTime", 0.5f),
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
            // Its bolts break only on the player; a zap turns one back at the turret.
            var bolt = Bolt("TurretBolt", 1, "Untagged");
            Set(bolt.GetComponent<DestroyOnCollide>(), "m_callerTag", "Player");
            Add<DeflectReaction>(bolt.gameObject, ("m_origin", Add<Health>(bolt.gameObject, ("m_MaxHP", 1), ("m_CallerTag", ""))), ("m_HPComparison", DamageReaction.eComparison.Any),
                ("m_speed", 2f));
            var launcher = Add<Launcher>(gun, ("m_cooldown", 0.5f), ("m_origin", muzzle.transform), ("m_spawnDistance", 0.05f), ("m_ammoCapacity", 100f),
                ("m_fireSound", "SE_Blaster"), ("m_projectilePrefab", bolt), ("m_fireSpeed", 2f), ("m_ammoRequirement", 1f));
            // The aiming laser shows while it aims and flashes while it locks.
            Add<ShootingAI>(gun, ("m_aimJoint", gun.transform), ("m_weapon", (Weapon)launcher), ("m_health", turret.GetComponent<Health>()), ("m_maxDistance", 3f),
                ("m_maxDamageReactHP", 1), ("m_laser", Laser(muzzle.transform, null, "SE_LaserFlash")));
            var model = Obj("Model", turret.transform);
            var anim = PulseController("Turret");
            anim.AddParameter("Action", AnimatorControllerParameterType.Int);
            Animator(model, anim);
            Add<AnimationController>(model, ("m_dataname", "Data/ActionShooter/TurretAnimations"));

            var tree = CommandTree(turret);
            tree.restartWhenComplete = true;
            tree.SetVariable("Moving", new SharedBool());
            tree.SetVariable("CommandIndex", new SharedInt());
            tree.SetVariable("Targets", new SharedTransformArray { Value = new[] { GameObject.Find("Player Head").transform } });
            tree.SetTasks(
                new GetOwner { storeValue = Shared<SharedGameObject>("Self") },
                new Alive(),
                new GetHP { m_result = Shared<SharedInt>("HP") },
                new GetCommandData { commands = Shared<SharedAICommandArray>("Commands"), commandIndex = Shared<SharedInt>("CommandIndex"), commandValue = Shared<SharedCommandType>("Command"),
                    floatValue = Shared<SharedFloat>("AimTime"), floatValue2 = Shared<SharedFloat>("LockExtra"), vector3Value = Shared<SharedVector3>("Step"),
                    loopCommands = Shared<SharedBool>("LoopCommands"), loopStartIndex = Shared<SharedInt>("LoopStartIndex") },
                new AddInt { Value1 = Shared<SharedInt>("CommandIndex"), Value2 = new SharedInt { Value = 1 }, Result = Shared<SharedInt>("CommandIndex") },
                new AddFloat { Value1 = Shared<SharedFloat>("LockExtra"), Value2 = new SharedFloat { Value = 0.5f }, Result = Shared<SharedFloat>("LockTime") },
                new Add { value1 = Shared<SharedVector3>("AimOffset"), value2 = Shared<SharedVector3>("Step"), result = Shared<SharedVector3>("AimOffset") },
                new CommandEquals { Value1 = Shared<SharedCommandType>("Command"), Value2 = new SharedCommandType { Value = AICommand.eCommandType.Attack } },
                new GetRandomArrayElement { array = Shared<SharedTransformArray>("Targets"), currentIndex = Shared<SharedInt>("TargetIndex"), storeGameObject = Shared<SharedGameObject>("Target") },
                new Aim { target = Shared<SharedGameObject>("Target"), speed = new SharedFloat { Value = 6f }, precision = new SharedFloat { Value = 3f }, maxDuration = Shared<SharedFloat>("AimTime") },
                new Lock { duration = Shared<SharedFloat>("LockTime") },
                new Shoot { target = Shared<SharedGameObject>("Target"), exitAimOnFire = new SharedBool() },
                new ExitAim(),
                new PlayAnimation { m_animationName = new SharedString { Value = "Fire" } });
            Add<GroundDetector>(turret, ("m_castOffset", new Vector3(0, -0.15f, 0)), ("m_radius", 0.02f));
            Add<PushPopController>(turret, ("m_minReactTime", 0f), ("m_flying", true));
            return turret;
        }
    }
}
