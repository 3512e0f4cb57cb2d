// The TheDrop scene: the round for two players, the GameController with its manifest (spawn list, ground
// material, scroll speed, splines), a wand launcher per player throwing parachuting pop characters (its arrow
// spinning), the scrolling ground and scenery (palm leaves swaying, a cloud bobbing as it scrolls), the target
// spawner (ring targets with a bullseye, a crate that explodes, a target flying on a spline), the balloons that
// fly in with a hanging pop and a pop walking on a globe beside the beach. The bullseye trophy tracker is on the
// game's reward object (Sessions.cs), which the session tracks from the globals.
using SplineKitPro;
using TheDrop;
using TMPro;
using UnityEngine;
using Uno;
using Uno.TheDrop;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The round's sound names, passed whole to Round.Add.
        /// </summary>
        public static readonly string[] TheDropSounds =
        {
            "Instructions", "VO_RightOnTarget", "VO_MidLevelBanter", "VO_TimesUp", "VO_GameEnd", "Pop_Ooof",
            "TheDrop_Commentary_MissedTarget", "AU_Gasp", "Pop_LandedTarget", "Pop_Dropped", "VO_WatchOutBelow", "VO_Geronimo",
            "TheDrop_Commentary_DropGuy", "VO_TargetHit", "AU_Clap", "AU_Cheer", "VO_MissedTarget", "VO_DirectHit",
        };

        [Scene("TheDrop")]
        public static void TheDrop()
        {
            // Layer 9 gets the name RagDoll before the round or any prefab is built.
            LayerMask.Define("RagDoll", 9);
            var round = Round.Add("TheDrop", 60f, 2, TheDropSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();

            // A box 1 high centred at y -0.5 puts the ground's top at y 0; at z 5 and 60 deep it
            // spans z -25 to 35, and it is 40 wide.
            var ground = Obj("Ground", null, new Vector3(0, -0.5f, 5f));
            ground.tag = "Ground";
            ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 60f);
            // This Sand material belongs to the ground itself; the manifest's m_GroundTexture is a
            // separate material named Beach, and the controller receives both the manifest and the
            // ground object.
            ground.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Sand" };
            // The negative v rate scrolls the texture, while objects on the ground move by their
            // own Scroller components.
            Add<UVScroller>(ground, ("m_UVRate", new Vector2(0f, -0.05f)));
            foreach (var x in new[] { -5f, 5f })
            {
                // Two palms stand at x -5 and 5 and z 12; each moves back with the global scroll
                // and has a Cleanup.
                var tree = Obj("Palm Tree", null, new Vector3(x, 0f, 12f));
                Add<Scroller>(tree, ("m_UseGlobalScroll", true), ("m_Direction", Vector3.back));
                tree.AddComponent<Cleanup>();
                // The leaves, 3 units up, swing between -8 and 8 degrees about z.
                Add<BounceRotation>(Obj("Leaves", tree.transform, new Vector3(0f, 3f, 0f)), ("m_RotateR", new Vector3(0f, 0f, -8f)), ("m_RotateL", new Vector3(0f, 0f, 8f)));
            }
            // The cloud scrolls back and also bobs with speed 1 and amplitude 0.6, and has a
            // Cleanup like the palms.
            var cloud = Obj("Cloud", null, new Vector3(0f, 7f, 16f));
            Add<Scroller>(cloud, ("m_UseGlobalScroll", true), ("m_Direction", Vector3.back));
            Add<FloatingMovement>(cloud, ("m_Speed", 1f), ("m_Amplitude", 0.6f));
            cloud.AddComponent<Cleanup>();

            // A prefab whose one spline, Spline 0, gets three point children; the manifest carries
            // it as m_SplinesPrefab.
            var splines = Prefab("Splines");
            var spline = Obj("Spline 0", splines.transform).AddComponent<SKSpline>();
            foreach (var p in new[] { new Vector3(-4f, 2.5f, 6f), new Vector3(0f, 3f, 3f), new Vector3(4f, 2.5f, 6f) })
                Obj("Point", spline.transform, p);

            var spawnList = ScriptableObject.CreateInstance<SpawnList>();
            var help = Prefab("Help");
            help.AddComponent<TextMeshPro>().text = "Land on the targets!";
            // One prefab of each kind, reused by every entry that names it.
            var target = RingTarget(pointsText);
            var crate = Crate();
            var floating = FloatingTarget(pointsText);
            // Fills every argument except prefab, offset and delay with the same values: identity
            // rotation, both flags false, 0 and no help object.
            SpawnObject Entry(GameObject prefab, float offset, float delay) { return new SpawnObject(prefab, offset, 0f, Quaternion.identity, delay, false, 0, false, null); }
            // Thirteen entries: ten ring targets, two crates and one floating target; only the
            // first has its eighth argument true and carries the help prefab, and only the
            // floating target has its sixth argument true.
            spawnList.SpawnManifest = new System.Collections.Generic.List<SpawnObject>
            {
                new SpawnObject(target, -1.5f, 0f, Quaternion.identity, 1f, false, 0, true, help),
                Entry(target, 1.5f, 2f),
                new SpawnObject(floating, 0f, 0f, Quaternion.identity, 1f, true, 0, false, null),
                Entry(crate, 0f, 2f),
                Entry(target, -1.5f, 3f), Entry(target, 1.5f, 0.5f),
                Entry(target, 0f, 5f), Entry(crate, -2f, 3f), Entry(target, -1.5f, 3f), Entry(target, 1.5f, 3f),
                Entry(target, 0f, 4f), Entry(target, -1.5f, 4f), Entry(target, 1.5f, 4f),
            };
            // The manifest joins the spawn list, a scroll speed of 1.5, the Beach material and the
            // splines prefab, and reaches the controller as m_GameManifest.
            var manifest = ScriptableObject.CreateInstance<GameManifest>();
            manifest.m_SpawnList = spawnList;
            manifest.m_ScrollSpeed = 1.5f;
            manifest.m_GroundTexture = new Material(Shader.Find("Standard")) { name = "Beach" };
            manifest.m_SplinesPrefab = splines;

            // One pop prefab, shared by both launchers.
            var dropGuy = DropGuy();
            var controllerGo = Obj("GameController");
            // Placed at z 14, ahead of the palms at z 12.
            var spawner = Add<TargetSpawner>(Obj("TargetSpawner", null, new Vector3(0f, 0f, 14f)));
            var launcher1 = DropLauncher("Launcher Player 1", 1, round.Wands[0], dropGuy);
            var launcher2 = DropLauncher("Launcher Player 2", 2, round.Wands[1], dropGuy);
            // Both hint texts start inactive and are handed to the controller.
            var triggerUI = Obj("TriggerUI", null, active: false);
            triggerUI.AddComponent<TextMeshPro>().text = "Pull the trigger to drop a pop, again to cut the parachute";
            var trackingUI = Obj("WandTrackingUI", null, active: false);
            trackingUI.AddComponent<TextMeshPro>().text = "Steer with the stick";
            var controller = Add<GameController>(controllerGo, ("m_GameManifest", manifest), ("m_GroundObject", ground), ("m_Spawner", spawner),
                ("m_Launcher", launcher1), ("m_Launcher2", launcher2), ("instructions", round.Instructions),
                ("TriggerUI", triggerUI), ("WandTrackingUI", trackingUI), ("SoundPriority", AudioManager.ePriority.MEDIUM));
            // The spawner and the controller point at each other, so the link back can only be set
            // once both exist.
            Set(spawner, "m_GameController", controller);
            // Sits on the GameController object with three balloon prefabs and spawn points at x
            // -4 and 4; it is switched off at once, so it stays idle until something enables it.
            var balloons = Add<Spawn_Balloons>(controllerGo, ("Balloon1", Balloon("Red Balloon", pointsText)), ("Balloon2", Balloon("Blue Balloon", pointsText)),
                ("Balloon3", Balloon("Green Balloon", pointsText)), ("BalloonSpawnLocationLeft", Obj("Balloons Left", null, new Vector3(-4f, 3f, 5f)).transform),
                ("BalloonSpawnLocationRight", Obj("Balloons Right", null, new Vector3(4f, 3f, 5f)).transform));
            balloons.enabled = false;
            TheDropWalker();
        }

        /// <summary>A pop walking on a globe beside the beach: A and D turn it, W and S walk it round the globe.</summary>
        private static void TheDropWalker()
        {
            // Built inactive under a globe at (6, 1, 8) and activated only at the end, so the
            // added components' Awake and OnEnable run once all of them and their fields are in
            // place.
            var walker = Obj("Walker", Obj("Globe", null, new Vector3(6f, 1f, 8f)).transform, active: false);
            walker.AddComponent<Animator>();
            // Reads the same animation data as the launched pop.
            Add<AnimController>(walker, ("m_AnimController", Add<Uno.AnimationController>(walker, ("m_dataname", "Data/TheDrop/PushPopAnimations"))));
            Add<SphericController>(walker, ("rotation", Quaternion.identity));
            walker.SetActive(true);
        }

        private static global::TheDrop.Launcher DropLauncher(string name, int player, Transform wand, GameObject dropGuy)
        {
            var go = Obj(name);
            go.AddComponent<AudioSource>();
            // Two states, Shown and Hidden, switched by the hide bool: true leads from Shown to
            // Hidden, and false leads back.
            var arrowController = new AnimatorControllerAsset("Arrow");
            arrowController.AddParameter("hide", AnimatorControllerParameterType.Bool);
            arrowController.AddState("Shown", 1f, true);
            arrowController.AddState("Hidden", 1f, true);
            arrowController.AddTransition("Shown", "Hidden").When("hide", AnimatorConditionMode.If, 0f);
            arrowController.AddTransition("Hidden", "Shown").When("hide", AnimatorConditionMode.IfNot, 0f);
            var arrow = Animator(Obj("Arrow", go.transform), arrowController);
            // The arrow turns 90 degrees a second about its local y axis, one full turn every 4
            // seconds.
            Add<RotateConstant>(arrow.gameObject, ("m_UseLocalAxis", true), ("m_RotationSpeed", new Vector3(0f, 90f, 0f)));
            // Each launcher gets its own reticle prefab.
            var reticle = Prefab("Reticle");
            reticle.AddComponent<MeshRenderer>();
            // Both launchers throw the same pop prefab; playerid comes from the player argument, 1
            // or 2.
            var launcher = Add<global::TheDrop.Launcher>(go, ("m_Objects", new[] { dropGuy }), ("m_LaunchDistance", 2f), ("m_LaunchDelay", 0.5f), ("m_LaunchAngle", 45f),
                ("m_Reticle", reticle), ("playerid", player), ("m_LaunchClip", AudioClip.Create("SFX_Launch", 0.5f)),
                ("m_LaunchReadyClip", AudioClip.Create("SFX_LaunchReady", 0.3f)), ("arrow", arrow), ("m_Wand", wand), ("velocityDivider", 1f));
            // A separate object named after the launcher, following the launcher's transform.
            var shadow = Obj(name + " Shadow");
            Add<FollowerTheDropLauncher>(shadow, ("launcher", go.transform));
            return launcher;
        }

        /// <summary>The launched pop: a body that flips, hangs from a parachute, steers, lands and scrolls away.</summary>
        private static GameObject DropGuy()
        {
            var go = Prefab("Pop");
            // Tagged Player; the same prefab serves both players.
            go.tag = "Player";
            go.AddComponent<SphereCollider>().radius = 0.25f;
            go.AddComponent<Rigidbody>();
            go.AddComponent<AudioSource>();
            go.AddComponent<Animator>();
            var anim = Add<Uno.AnimationController>(go, ("m_dataname", "Data/TheDrop/PushPopAnimations"));
            Add<AnimController>(go, ("m_AnimController", anim));
            // The attach point sits half a unit above the pop's centre and goes to DropControls
            // together with the parachute prefab.
            var attach = Obj("ParachuteAttach", go.transform, new Vector3(0f, 0.5f, 0f));
            var trail = Obj("Trail", go.transform);
            trail.AddComponent<TrailRenderer>();
            trail.AddComponent<TrailController>();

            var parachute = Prefab("Parachute");
            parachute.AddComponent<Rigidbody>();
            parachute.AddComponent<MeshRenderer>();
            Add<DropControls>(go, ("m_Parachute", parachute), ("m_Drag", 20f), ("m_TimeToDeploy", 1f), ("m_ForceMultiplier", 1500f),
                ("m_TorqueMultiplier", 20f), ("m_constantForce", 5f), ("m_ParaAttachPoint", attach.transform),
                ("m_DeployClip", AudioClip.Create("SFX_ParachuteOpen", 0.5f)), ("m_DetachClip", AudioClip.Create("SFX_FreeFall", 0.8f)));

            // Particle prefabs built here play on awake, unlike the ring target's confetti, which
            // is set not to.
            ParticleSystem Particles(string n) { var ps = Prefab(n).AddComponent<ParticleSystem>(); var main = ps.main; main.playOnAwake = true; return ps; }
            Add<CollisionHandler>(go, ("m_RagdollTime", 0.5f), ("m_HitParticles", Particles("Splash")), ("m_LandingParticles", Particles("Dust")),
                ("m_HitClip", new[] { AudioClip.Create("SFX_Thud", 0.3f) }), ("SoundPriority", AudioManager.ePriority.MEDIUM));
            var marker = Prefab("LandingMarker");
            marker.AddComponent<MeshRenderer>();
            Add<LandingMarker>(go, ("m_LandingMarker", marker));
            // Unlike the targets and the scenery, this scroller does not use the global scroll.
            Add<Scroller>(go, ("m_UseGlobalScroll", false), ("m_Direction", Vector3.back));
            go.AddComponent<Cleanup>();
            return go;
        }

        /// <summary>A ring target on the ground: rings score by distance from the centre, the bullseye counts trophies.</summary>
        private static GameObject RingTarget(PointsText pointsText)
        {
            var go = Prefab("Target");
            go.tag = "Target";
            // A box 0.2 high centred at 0.1 rests its bottom at y 0, with its top at 0.2.
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(2f, 0.2f, 2f);
            box.center = new Vector3(0f, 0.1f, 0f);
            go.AddComponent<AudioSource>();
            // m_Radius 1 matches the outer ring's width of 2; the visual rings of 2, 1.32 and 0.66
            // give radii of 1, 0.66 and 0.33, roughly thirds, alongside the three ring values 300,
            // 200 and 100.
            Add<global::TheDrop.Target>(go, ("m_PointValue", 100), ("m_PointsTextPrefab", pointsText), ("m_Radius", 1f), ("m_UseRadius", true), ("m_UseRings", true),
                ("m_RingValues", new Vector3(300f, 200f, 100f)), ("m_TargetHitCip", AudioClip.Create("SFX_TargetHit", 0.4f)), ("SoundPriority", AudioManager.ePriority.MEDIUM));
            Add<TargetBounce>(go, ("m_Magnitude", 0.2f));
            Add<Scroller>(go, ("m_UseGlobalScroll", true), ("m_Direction", Vector3.back));
            go.AddComponent<Cleanup>();
            // The help text's anchor sits one unit above the target, and the text faces the
            // camera.
            Add<global::TheDrop.HelpText>(go, ("m_HelpTextPos", Obj("HelpAnchor", go.transform, new Vector3(0f, 1f, 0f)).transform), ("m_FaceCamera", true));
            foreach (var (ring, size) in new[] { ("Outer", 2f), ("Middle", 1.32f), ("Inner", 0.66f) })
            {
                var r = Obj(ring + " Ring", go.transform, new Vector3(0f, 0.2f, 0f));
                r.transform.localScale = new Vector3(size, 0.01f, size);
                r.AddComponent<MeshRenderer>();
            }
            // The bullseye trigger, 0.5 square, spans y 0.2 to 0.4, just above the target
            // collider's top, and carries the trophy tracker.
            var bullseye = Obj("Bullseye", go.transform, new Vector3(0f, 0.3f, 0f));
            var trigger = bullseye.AddComponent<BoxCollider>();
            trigger.size = new Vector3(0.5f, 0.2f, 0.5f);
            trigger.isTrigger = true;
            bullseye.AddComponent<TheDrop_Trophies>();
            var confetti = Obj("Confetti", go.transform).AddComponent<ParticleSystem>();
            var main = confetti.main;
            // Not played on awake, so the confetti waits until something plays it.
            main.playOnAwake = false;
            return go;
        }

        /// <summary>A crate that explodes when a pop hits it, throwing its lid.</summary>
        private static GameObject Crate()
        {
            var go = Prefab("Crate");
            go.tag = "Prop";
            var box = go.AddComponent<BoxCollider>();
            // A box of size 0.6 centred at y 0.3 rests its bottom at y 0.
            box.size = new Vector3(0.6f, 0.6f, 0.6f);
            box.center = new Vector3(0f, 0.3f, 0f);
            // The lid at y 0.65, 0.1 high, spans y 0.6 to 0.7, on the crate's top face; it is
            // kinematic and listed as the obstacle's attachment.
            var lid = Obj("Lid", go.transform, new Vector3(0f, 0.65f, 0f));
            lid.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.1f, 0.6f);
            lid.AddComponent<Rigidbody>().isKinematic = true;
            Add<ExplodingObstacle>(go, ("m_Attachments", lid), ("m_ExplosionRadius", 2f), ("m_ExplosionForce", 300f), ("m_UpwardForce", 2f));
            Add<Scroller>(go, ("m_UseGlobalScroll", true), ("m_Direction", Vector3.back));
            go.AddComponent<Cleanup>();
            return go;
        }

        /// <summary>A hoop flying along a registered spline: a pop passing through scores and removes it.</summary>
        private static GameObject FloatingTarget(PointsText pointsText)
        {
            var go = Prefab("Floating Target");
            var animator = go.AddComponent<SKSplineAnimator>();
            // Created not running and set to play its spline once; no spline is assigned here.
            animator.Run = false;
            animator.Speed = 0.8f;
            animator.LoopMode = SKSplineAnimator.eLoopMode.Once;
            var hoop = Obj("Hoop", go.transform);
            // Tagged Target like the ring target, with a trigger sphere of radius 0.6; its Target
            // sets m_UseSpline and m_KillOnCollect.
            hoop.tag = "Target";
            var sphere = hoop.AddComponent<SphereCollider>();
            sphere.radius = 0.6f;
            sphere.isTrigger = true;
            hoop.AddComponent<MeshRenderer>();
            Add<global::TheDrop.Target>(hoop, ("m_PointValue", 150), ("m_PointsTextPrefab", pointsText), ("m_UseSpline", true), ("m_KillOnCollect", true));
            return go;
        }

        /// <summary>A balloon flying past with a pop hanging from it: popping the balloon drops the pop as a ragdoll.</summary>
        private static GameObject Balloon(string name, PointsText pointsText)
        {
            var go = Prefab(name);
            var animation = go.AddComponent<Animation>();
            // Two 12-second clips, one for each side, and nothing plays automatically.
            animation.playAutomatically = false;
            animation.AddClip(new AnimationClip("Moving_Balloon_Left", 12f), "Moving_Balloon_Left");
            animation.AddClip(new AnimationClip("Moving_Balloon_Right", 12f), "Moving_Balloon_Right");
            var balloon = Obj("Balloon", go.transform);
            var sphere = balloon.AddComponent<SphereCollider>();
            sphere.radius = 0.4f;
            sphere.isTrigger = true;
            balloon.AddComponent<MeshRenderer>();
            // The hanging pop's hinge connects to this kinematic body.
            balloon.AddComponent<Rigidbody>().isKinematic = true;
            Add<global::TheDrop.Target>(balloon, ("m_PointValue", 50), ("m_PointsTextPrefab", pointsText), ("m_KillOnCollect", true));
            var pop = Obj("Hanging Pop", balloon.transform, new Vector3(0f, -0.8f, 0f));
            pop.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.5f, 0.3f);
            pop.AddComponent<Rigidbody>();
            var hinge = pop.AddComponent<HingeJoint>();
            hinge.connectedBody = balloon.GetComponent<Rigidbody>();
            // The pop sits 0.8 below the balloon, so an anchor 0.8 up in the pop's space puts the
            // hinge at the balloon's origin.
            hinge.anchor = new Vector3(0f, 0.8f, 0f);
            var ragdoll = Obj("Ragdoll", pop.transform);
            // The ragdoll starts with its collider off and its body kinematic; DropRagDoll gets
            // both the body and the object, with a 0.2 s delay.
            ragdoll.AddComponent<BoxCollider>().enabled = false;
            ragdoll.AddComponent<Rigidbody>().isKinematic = true;
            Add<DropRagDoll>(pop, ("m_RagdollRoot", ragdoll.GetComponent<Rigidbody>()), ("m_RagdollMesh", ragdoll), ("m_RagdollDelay", 0.2f));
            pop.AddComponent<BalloonPushPop>();
            return go;
        }
    }
}
