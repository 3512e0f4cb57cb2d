// The Chopper scene (rescue helicopter): the round, a chopper that hovers and steers by the stick, lowers its
// ladder on wand button 1 to pick up prisoners, drops its claw on button B and fires shells at the reticle on the
// trigger; a gun tower with an enemy gunner guarding a bunker of prisoners, a rescue zone, a crate drop, shuffled
// barrels, and the points popups.
using TheDrop;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Uno;
using Uno.Chopper;
using static Play.Build;
using Weapon = Uno.Chopper.Weapon;

namespace Play
{
    public static partial class Scenes
    {
        public const int ChopperGroundLayer = 8, ChopperPopLayer = 9, ChopperTargetLayer = 10, ChopperPlayerLayer = 11;

        public static readonly string[] ChopperSounds =
        {
            "SE_ChopperRotor", "SE_Explosion", "SE_PrisonersFreed", "SFX_PointsBonus", "SE_CannonFire", "SE_RocketsFire", "SE_EnemyGunFire",
        };

        /// <summary>What the popup's clips animate: a bool parameter set when the state is entered.</summary>
        public class SetAnimatorBool : StateMachineBehaviour
        {
            public string parameter;
            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { animator.SetBool(parameter, true); }
        }

        [Scene("Chopper")]
        public static void Chopper()
        {
            LayerMask.Define("Ground", ChopperGroundLayer);
            LayerMask.Define("Pop", ChopperPopLayer);
            LayerMask.Define("Target", ChopperTargetLayer);
            LayerMask.Define("PlayerChopper", ChopperPlayerLayer);
            var round = Round.Add("Chopper", 90f, 1, ChopperSounds);
            Resources.Register("Chopper/PrisonerAnimations", new TextAsset(
                "{\"animator\":\"\",\"blocks\":[{\"name\":\"Pose\",\"states\":[{\"name\":\"Idle\"},{\"name\":\"Walk\"},{\"name\":\"Parachute\"}]}]}"));
            ChopperPointsText();

            var ground = Obj("Ground", null, new Vector3(0, -0.5f, 0));
            ground.layer = ChopperGroundLayer;
            ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
            ground.GetComponent<BoxCollider>().sharedMaterial = new PhysicMaterial("DIRT");

            var chopper = BuildChopper(out var ladder);
            // The scene starts with the fade and the instructions up; the countdown after them starts the game.
            var flow = Obj("GameController");
            flow.AddComponent<CustomLorvavioScript.ManualGameHandler>();
            round.Instructions.SetActive(true);
            Add<Uno.Chopper.GameController>(flow, ("m_cameraFocus", Obj("CameraFocus")), ("m_chopper", chopper));

            // Prisoners waiting in the open, ahead of the chopper.
            var field = Obj("Field Prisoners");
            for (int i = 0; i < 2; i++) Prisoner("Prisoner " + (i + 1), field.transform, new Vector3(-2f + 4f * i, 0.5f, 18f));

            // The gun tower: its gunner guards the bunker; destroying the tower kills the gunner and frees the prisoners.
            var bunker = Obj("Bunker", null, new Vector3(12f, 1.5f, 50f));
            var tower = Obj("Tower", null, new Vector3(0f, 2f, 45f));
            tower.layer = ChopperTargetLayer;
            tower.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
            tower.AddComponent<MeshRenderer>();
            var rubble = Obj("Rubble", tower.transform, new Vector3(0, -1.5f, 0));
            rubble.AddComponent<MeshRenderer>();
            rubble.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
            var gunner = Gunner(new Vector3(0f, 5.5f, 45f));
            Add<Uno.Chopper.Health>(tower, ("m_health", 50f));
            Add<Structure>(tower, ("m_owners", new System.Collections.Generic.List<GameObject> { gunner.gameObject }), ("m_deathToOwners", true), ("m_components", new Entity.eComponent[0]));
            Add<Destruction>(tower, ("m_source", tower), ("m_destruction", rubble));
            Add<Points>(tower, ("m_points", 250));
            Add<EntityInstaniateAction>(tower, ("m_prefab", ExplosionPrefab("TowerExplosion")), ("m_transformType", EntityInstaniateAction.eTransformType.OWNER), ("m_activateTime", 0.2f));

            var flag = Obj("Flag", bunker.transform, new Vector3(0, 3f, 0));
            var fc = new AnimatorControllerAsset("Flag");
            fc.AddState("Up", 1f, true);
            fc.AddState("Enemy", 0.5f);
            fc.AddState("Free", 0.5f);
            fc.AddState("Down", 1f, true);
            fc.AddTransition(null, "Enemy").When("EnemyFlag");
            fc.AddTransition(null, "Free").When("FreeFlag");
            fc.AddTransition("Free", "Down").When("FlagDown");
            Animator(flag, fc);
            var flagComp = Add<Flag>(flag, ("m_type", Flag.eType.ENEMY));
            var held = Obj("Held Prisoners", bunker.transform);
            for (int i = 0; i < 3; i++) Prisoner("Held Prisoner " + (i + 1), held.transform, Vector3.zero);
            var prisonerController = Add<PrisonerController>(Obj("PrisonerController"), ("m_prisonerParent", held.transform));
            var points = new Transform[3];
            for (int i = 0; i < 3; i++) points[i] = Obj("Rescue Point " + (i + 1), bunker.transform, new Vector3(-14f + 2f * i, -1f, -10f)).transform;
            Set(gunner, "m_structure", Add<BunkerController>(bunker, ("m_rescueSFX", "SE_PrisonersFreed"), ("m_prisonerController", prisonerController), ("m_flag", flagComp),
                ("m_prisonerCount", 3), ("m_rescuePoints", points), ("m_owners", new System.Collections.Generic.List<GameObject> { gunner.gameObject }),
                ("m_components", new Entity.eComponent[0])));

            var zone = Obj("RescueZone", null, new Vector3(0f, 10f, -25f));
            var zoneBox = zone.AddComponent<BoxCollider>();
            zoneBox.size = new Vector3(20f, 20f, 20f);
            zoneBox.isTrigger = true;
            zone.AddComponent<RescueZone>();

            // Supply crates drop beside the chopper while it stays over the landing pad.
            var crate = Prefab("Crate");
            crate.tag = "Grabbable";
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>();
            Add<Crate>(crate, ("m_drag", 10f), ("m_landFX", ExplosionPrefab("CrateDust")));
            var pad = Obj("CratePad", null, new Vector3(-20f, 10f, -5f));
            var padBox = pad.AddComponent<BoxCollider>();
            padBox.size = new Vector3(10f, 20f, 10f);
            padBox.isTrigger = true;
            Add<AirSpawnTrigger>(pad, ("m_spawnTime", 5f), ("m_resetTime", 5f), ("m_spawnPrefab", crate),
                ("m_source", Obj("CrateSource", pad.transform, new Vector3(-5f, -4f, 0)).transform), ("m_triggerTag", "Player"));

            // Barrels shuffled onto inner markers at start.
            var level = Obj("Level");
            var markers = Obj("Inner Markers", level.transform);
            for (int i = 0; i < 3; i++) Obj("Marker " + (i + 1), markers.transform, new Vector3(20f, 0.5f, 5f * i));
            var barrels = Obj("Barrels", level.transform);
            for (int i = 0; i < 2; i++)
            {
                var barrel = Obj("Barrel " + (i + 1), barrels.transform);
                barrel.layer = ChopperTargetLayer;
                barrel.AddComponent<BoxCollider>();
                barrel.AddComponent<Rigidbody>().isKinematic = true;
                Add<Uno.Chopper.Health>(barrel, ("m_health", 10f));
                Add<Expendable>(barrel, ("m_destroyLifetime", 1f));
            }
            Add<LevelRandomizer>(level, ("m_OuterClustersParent", Obj("Outer Clusters", level.transform).transform),
                ("m_InnerClustersParent", Obj("Inner Clusters", level.transform).transform), ("m_ExpendablesParent", barrels.transform),
                ("m_OuterMarkersParent", Obj("Outer Markers", level.transform).transform), ("m_InnerMarkersParent", markers.transform));
        }

        private static GameObject BuildChopper(out LadderController ladder)
        {
            var chopper = Obj("Chopper", null, new Vector3(0f, 15f, 0f));
            chopper.tag = "Player";
            chopper.layer = ChopperPlayerLayer;
            chopper.AddComponent<SphereCollider>().radius = 1f;
            var body = chopper.AddComponent<Rigidbody>();
            body.mass = 0.2f;
            body.drag = 1f;
            body.angularDrag = 5f;
            var model = Obj("Body", chopper.transform);
            model.AddComponent<MeshRenderer>();
            var dust = Obj("GroundDust").AddComponent<ParticleSystem>();
            var main = dust.main;
            main.playOnAwake = false;
            Add<StickRelativeControls>(chopper, ("m_ChopperBody", model), ("m_GroundDust", dust), ("m_RotateRate", 0.01f), ("m_ForwardForce", 5f),
                ("m_GroundMask", (LayerMask)(1 << ChopperGroundLayer)), ("m_sfx", "SE_ChopperRotor"));

            var ladderGo = Obj("Ladder", chopper.transform, new Vector3(0, -2f, 0));
            var ladderAudio = ladderGo.AddComponent<AudioSource>();
            ladderAudio.playOnAwake = false;
            ladderAudio.clip = new AudioClip("SE_LadderDown", 1f);
            var attach = new System.Collections.Generic.List<Transform>();
            for (int i = 0; i < 6; i++) attach.Add(Obj("Rung " + (i + 1), ladderGo.transform, new Vector3(0, -0.5f * i, 0)).transform);
            ladder = Add<LadderController>(ladderGo, ("AttachPoints", attach));
            Add<ChopperPickupControls>(chopper, ("m_Ladder", ladder), ("m_GroundMask", (LayerMask)(1 << ChopperGroundLayer)), ("m_PopMask", (LayerMask)(1 << ChopperPopLayer)));

            // The reticle sits where a ray from the chopper, forward and down, meets the ground or a target; the aim
            // point is out on that line just above the ground, where the assist looks for targets around it.
            var aim = Obj("ReticleAim", chopper.transform, new Vector3(0, -12f, 21.6f));
            var reticle = Obj("Reticle", null, new Vector3(0, 0, 27f));
            Add<Reticle>(reticle, ("m_source", chopper.transform), ("m_destination", aim.transform),
                ("m_targetMask", (LayerMask)((1 << ChopperGroundLayer) | (1 << ChopperTargetLayer))), ("m_targetAssistMask", (LayerMask)(1 << ChopperTargetLayer)));
            var cannon = ChopperWeapon("Cannon", chopper.transform, "Player", 1 << ChopperTargetLayer, 0.5f);
            var rockets = ChopperWeapon("Rockets", chopper.transform, "Player", 1 << ChopperTargetLayer, 1f);
            Add<WeaponSystem>(chopper, ("m_weapons", new[] { rockets, cannon }), ("m_target", reticle));

            // The claw hangs on a joint below the chopper; it grabs what its trigger touches.
            var home = Obj("ClawHome", chopper.transform, new Vector3(0, -1.5f, 0));
            var claw = Obj("Claw", null, new Vector3(0, 13.5f, 0));
            var clawCollider = claw.AddComponent<SphereCollider>();
            clawCollider.radius = 1.5f;
            clawCollider.isTrigger = true;
            var clawBody = claw.AddComponent<Rigidbody>();
            clawBody.mass = 0.01f;
            clawBody.useGravity = false;
            var joint = chopper.AddComponent<ConfigurableJoint>();
            joint.anchor = new Vector3(0, -1.5f, 0);
            joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
            joint.connectedBody = clawBody;
            var clawAudio = claw.AddComponent<AudioSource>();
            clawAudio.playOnAwake = false;
            var line = chopper.AddComponent<LineRenderer>();
            Add<ChopperClaw>(claw, ("m_ClawHome", home.transform), ("m_HookedPositionA", Obj("HookedA", claw.transform, new Vector3(0, -1f, 0)).transform),
                ("m_HookedPositionB", Obj("HookedB", claw.transform, new Vector3(0, -1f, 0)).transform), ("m_Claw", claw),
                ("m_HookA", Obj("HookA", claw.transform)), ("m_HookB", Obj("HookB", claw.transform)),
                ("m_CaptureClip", new AudioClip("SE_ClawCapture", 0.5f)), ("m_ReleaseClip", new AudioClip("SE_ClawRelease", 0.5f)),
                ("m_Line", line), ("m_ClawJoint", joint), ("m_Audio", clawAudio));
            return chopper;
        }

        /// <summary>A weapon with one gun whose shells burst on impact, damaging Health on the mask.</summary>
        private static Weapon ChopperWeapon(string name, Transform parent, string excludeTag, int damageMask, float fireRate)
        {
            var go = Obj(name, parent, new Vector3(0, -0.5f, 1f));
            var gunGo = Obj("Gun", go.transform);
            var muzzle = Obj("Muzzle", gunGo.transform, new Vector3(0, 0, 0.5f));
            var emission = ExplosionPrefab(name + "Flash", "SE_" + name + "Fire", 0.5f);
            var impact = ExplosionPrefab(name + "Impact");
            Add<Impact>(impact, ("m_damage", 100f), ("m_force", 500f), ("m_radius", 5f), ("m_damageMask", (LayerMask)damageMask), ("m_splashDamage", true));
            var shell = Prefab(name + "Shell");
            var sc = shell.AddComponent<SphereCollider>();
            sc.radius = 0.2f;
            sc.isTrigger = true;
            shell.AddComponent<Rigidbody>();
            Add<Uno.Chopper.Projectile>(shell, ("m_impacts", new[] { new Impact.SurfaceInfo { surfaceID = Impact.eSurfaceID.DIRT, prefab = impact } }),
                ("m_velocity", 40f), ("m_lifetime", 3f), ("m_excludeDamageTag", excludeTag));
            var gun = Add<Gun>(gunGo, ("m_muzzle", muzzle), ("m_emission", emission), ("m_projectile", shell), ("m_varianceRadius", 0.1f));
            return Add<Weapon>(go, ("m_fireRate", fireRate), ("m_name", name), ("m_guns", new[] { gun }), ("m_aimTransform", new[] { go.transform }));
        }

        private static GameObject ExplosionPrefab(string name, string sfx = "SE_Explosion", float lifetime = 2f)
        {
            var p = Prefab(name);
            var ps = p.AddComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
            Add<Uno.Chopper.Explosion>(p, ("m_particleSystem", ps), ("m_sfx", sfx), ("m_maxLifeTime", lifetime));
            return p;
        }

        private static EnemyGunner Gunner(Vector3 position)
        {
            var go = Obj("Gunner", null, position);
            go.tag = "Enemy";
            go.layer = ChopperTargetLayer;
            go.AddComponent<BoxCollider>();
            var weapon = ChopperWeapon("EnemyGun", go.transform, "Enemy", 0, 0.3f);
            return Add<EnemyGunner>(go, ("m_weapon", weapon), ("m_components", new Entity.eComponent[0]));
        }

        private static void Prisoner(string name, Transform parent, Vector3 localPosition)
        {
            var go = Obj(name, parent, localPosition);
            go.layer = ChopperPopLayer;
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<Rigidbody>().isKinematic = true;
            var nav = go.AddComponent<NavMeshAgent>();
            nav.speed = 3f;
            var animGo = Obj("Model", go.transform);
            var pose = new AnimatorControllerAsset("Prisoner");
            pose.AddState("Pose", 1f, true);
            pose.AddParameter("Pose", AnimatorControllerParameterType.Int);
            Animator(animGo, pose);
            var anim = Add<AnimationController>(animGo, ("m_dataname", "Chopper/PrisonerAnimations"));
            Add<AnimController>(go, ("m_AnimController", anim));
            Add<Uno.Chopper.PushPopController>(go, ("m_Nav", nav), ("m_Points", 100));
        }

        /// <summary>The points popup the PointsTextController copies; a combo of three (the bunker's prisoners, picked up
        /// together) is the smallest it signals.</summary>
        private static void ChopperPointsText()
        {
            var popup = PointsTextNewPrefab("PointsTextNew", 5, 1f);
            Set(popup, "m_smallComboNumber", 3);
            Add<PointsTextController>(Obj("PointsTextController"), ("m_pointsText", popup));
        }

        /// <summary>A PointsTextNew popup prefab: a display per kind, each with its text and animator.</summary>
        internal static PointsTextNew PointsTextNewPrefab(string name, int comboBonus, float comboTimeWindow)
        {
            var prefab = Prefab(name);
            PointsTextDisplay Display(string n)
            {
                var display = Obj(n, prefab.transform);
                Obj(n + " Points", display.transform).AddComponent<TextMeshPro>();
                var c = new AnimatorControllerAsset("PointsText");
                c.AddState("Enter", 0.2f);
                c.AddState("Shown", 1f, true).AddBehaviour(new SetAnimatorBool { parameter = "Ready" });
                c.AddState("Idle", 1f, true);
                c.AddState("Exit", 0.3f);
                c.AddState("Done", 1f, true).AddBehaviour(new SetAnimatorBool { parameter = "Done" });
                c.AddTransition("Enter", "Shown", exitTime: 1f);
                c.AddTransition(null, "Idle").When("Idle");
                c.AddTransition(null, "Exit").When("Exit");
                c.AddTransition("Exit", "Done", exitTime: 1f);
                c.AddParameter("Ready", AnimatorControllerParameterType.Bool);
                c.AddParameter("Done", AnimatorControllerParameterType.Bool);
                Animator(display, c);
                return display.AddComponent<PointsTextDisplay>();
            }
            return Add<PointsTextNew>(prefab, ("m_positivePointsDisplay", Display("Positive")), ("m_negativePointsDisplay", Display("Negative")),
                ("m_bonusPointsDisplay", Display("Bonus")), ("m_positiveSFX", "SFX_Points"), ("m_negativeSFX", "SFX_PointsNegative"),
                ("m_bonusSFX", "SFX_PointsBonus"), ("m_displayData", new PointsTextDisplay.Data { endLocalPosition = new Vector3(0, 2f, 0), enterTime = 0.5f, idleTime = 0.5f }),
                ("m_bonusType", PointsTextNew.eBonusType.ADDITIVE), ("m_comboBonus", comboBonus), ("m_comboTimeWindow", comboTimeWindow));
        }
    }
}
