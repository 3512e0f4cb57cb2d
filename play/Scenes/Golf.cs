// The Golf scene: the round, the golf manager with its theme (three course blocks loaded additively), the course
// that follows the ball (tee, golfer, reticle, flags, shot markers), the target strip, the aim gizmo, the ball, the
// popups and the strokes counter; and the three block scenes: the tee block (pond, windmill, balloon, clouds), the
// holes block (hole picker with five courses) and the volcano block (final hole with its played state, bonus ledges,
// crater, bonus round).
using System.Collections.Generic;
using SplineKitPro;
using TMPro;
using UnityEngine;
using Uno;
using Uno.Golf;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Order matters: the theme's BlockNames is copied from this array, and each name is also a
        /// scene below.
        /// </summary>
        public static readonly string[] GolfBlocks = { "GolfBlockTee", "GolfBlockHoles", "GolfBlockVolcano" };

        [Scene("Golf")]
        public static void Golf()
        {
            // The round is built before the layers and the game objects, and its Instructions
            // object is switched on straight away.
            var round = Round.Add("Golf", 180f, 1);
            // Golf's scene holds its instructions shown, and a handler that fades the scene in.
            round.Instructions.SetActive(true);
            Obj("ManualGameHandler").AddComponent<CustomLorvavioScript.ManualGameHandler>();
            // Golf-only layer names: 24 for bad shots, 26 for extra targets such as the balloon,
            // and 29 for the cup that stops the ball.
            LayerMask.Define("BadShot", 24);
            LayerMask.Define("ExtraTarget", 26);
            LayerMask.Define("AutoStop", 29);

            var manifest = ScriptableObject.CreateInstance<GolfManifest>();
            manifest.name = "Golf Manifest";
            manifest.ManifestCodeName = "Golf";
            // The single theme lists the three block scenes. LockToThemeIndex 0 later pins the
            // manager to it.
            var theme = ScriptableObject.CreateInstance<ThemeLayout>();
            theme.name = "block_volcano";
            theme.BlockNames = new List<string>(GolfBlocks);

            // Built inactive and switched on at the end, so every Awake sees its serialized fields, as in a loaded scene.
            var root = Obj("Golf", active: false);
            var course = Obj("Course", root.transform);
            var blocks = Obj("Blocks", course.transform);
            var markers = Obj("ShotMarkers", course.transform);
            // Flags are built first under the course, since the flag manager's blueprints live
            // there.
            GolfFlags(Obj("Flags", course.transform));

            var tee = Obj("Tee", course.transform);
            // The tee platform's box runs from y −0.15 to −0.05, just below the ball start at y
            // 0.05.
            var platform = tee.AddComponent<BoxCollider>();
            platform.center = new Vector3(0, -0.1f, 0);
            platform.size = new Vector3(0.6f, 0.1f, 0.6f);
            // The tee itself scores k0 and is marked non-destructable, so a ball that stays on the
            // tee scores nothing.
            Add<GolfTargetValue>(tee, ("m_score", GolfFlagController.eFlagScore.k0), ("m_nonDestructable", true));
            var ballStart = Obj("BallStart", tee.transform, new Vector3(0, 0.05f, 0));
            var golfer = Obj("Golfer", tee.transform, new Vector3(-0.4f, 0, 0));
            // The golfer's animator comes from GolferController, whose clips fire GolferStrikeBall
            // partway through each swing.
            Animator(golfer, GolferController());
            Add<GolferController>(golfer, ("m_missedShotFxBlueprint", Fx("MissFx")), ("m_missedShotAP", Obj("MissAP", golfer.transform, new Vector3(0, 1, 0)).transform),
                ("m_strikeBallFxBlueprint", Fx("StrikeFx")), ("m_strikeBallAP", Obj("ClubAP", golfer.transform, new Vector3(0.4f, 0, 0)).transform));
            var reticle = Obj("Reticle", tee.transform);
            var marker = Prefab("ReticleMarker");
            marker.AddComponent<MeshRenderer>().material = Mat("Marker");
            marker.AddComponent<GolfReticleMarkerController>();
            // The reticle scales linearly from 0 to 1, and its marker colour ramps from green to
            // red. Markers are parented to the course rather than the reticle.
            Add<ReticleController>(reticle, ("m_scaler", AnimationCurve.Linear(0, 0, 1, 1)), ("m_markerColor", Ramp(Color.green, Color.red)),
                ("ReticleMarkerBlueprint", marker), ("MarkerParent", course.transform), ("CircleReticleRenderer", Renderer(reticle, "Reticle")));

            var ballParent = Obj("BallParent", root.transform);
            var ball = Obj("GolfBall", ballParent.transform);
            // The ball is scaled to 0.2 and its collider radius is 0.5, so its world radius is
            // 0.1.
            ball.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            ball.AddComponent<SphereCollider>().radius = 0.5f;
            var body = ball.AddComponent<Rigidbody>();
            body.mass = 0.02f;
            body.angularDrag = 20f;
            ball.AddComponent<TrailRenderer>();
            Renderer(ball, "Ball");
            var markerCube = Prefab("MarkerCube");
            markerCube.AddComponent<MeshRenderer>().material = Mat("MarkerCube");
            // The tee manager needs the ball controller, and the ball controller needs the tee
            // manager. So the tee is created first and given its ball afterwards with Set.
            var teeManager = Add<TeeManager>(tee, ("BallStartPosition", ballStart.transform));
            var ballController = Add<BallController>(ball, ("m_shotMarkersParent", markers.transform), ("MarkerCubeBlueprint", markerCube),
                ("m_unparentedBallParent", ballParent.transform), ("m_tee", teeManager), ("m_waterSplashFxBlueprint", Fx("SplashFx")));
            Set(teeManager, "m_ball", ballController);
            // The strip manager starts at offset 0 and uses the same tee manager as the ball.
            Add<GolfStripManager>(course, ("m_StartOffset", 0f), ("m_tee", teeManager));

            GolfStrip(Obj("TargetStrip", root.transform));
            // Below everything: a ball that leaves the course comes to rest here, a bad shot.
            var outOfBounds = Obj("OutOfBounds", root.transform, new Vector3(0, -3, 0));
            // The box is 200 by 200 and scores k0 like the ground, so any ball that falls off ends
            // as a zero-score shot.
            outOfBounds.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            Add<GolfTargetValue>(outOfBounds, ("m_score", GolfFlagController.eFlagScore.k0), ("m_nonDestructable", true));

            var gizmo = Obj("AimGizmo", root.transform);
            var arrow = Obj("AimArrow", gizmo.transform);
            var arrowGeo = Obj("ArrowGeo", arrow.transform);
            Renderer(arrowGeo, "Arrow");
            var dot = Prefab("GolfDot");
            dot.AddComponent<MeshRenderer>().material = Mat("Dot");
            dot.AddComponent<GolfDotController>();
            // The aim gizmo caps the shot force at 25, and its tension colour ramps from green at
            // none to red at full.
            Add<AimGizmoController>(gizmo, ("m_tensionColor", Ramp(Color.green, Color.red)), ("m_maxForce", 25f), ("m_dotsBlueprint", dot),
                ("m_aimArrow", arrow.transform), ("m_aimArrowGeo", arrowGeo.transform));

            var poppers = Obj("Poppers", root.transform);
            Add<GolfPopperManager>(poppers, ("m_popperParent", poppers.transform));

            var counter = Obj("StrokeCounter", root.transform, new Vector3(-0.6f, 0.3f, 0.5f));
            var balls = Obj("Balls", counter.transform).AddComponent<TextMeshPro>();
            // The type table is indexed by the enum value and has six slots. Only the golf-ball
            // entry is filled in.
            var types = new Counter.TypeInfo[6];
            types[(int)Counter.eType.COUNTER_GOLFBALLS] = new Counter.TypeInfo { type = Counter.eType.COUNTER_GOLFBALLS, text = balls };
            // The counter starts at 5 balls, counts down to 0 and switches to the warning colour
            // at 3. Both sound names are empty.
            Add<Counter>(counter, ("m_data", new Counter.Data { type = Counter.eType.COUNTER_GOLFBALLS, start = 5, end = 0, endSFX = "", warningLimit = 3, warningSFX = "" }),
                ("m_typeInfo", types), ("m_digits", balls), ("m_textColor", Color.white), ("m_textWarningColor", Color.red));

            // Built last, after the block parent, the manifest and the theme exist. Adding it to
            // the still-inactive root keeps its Awake until the root is switched on.
            Add<GolfGameManager>(Obj("GolfGameManager", root.transform), ("m_blockParent", blocks.transform), ("m_themes", new List<ThemeLayout> { theme }),
                ("m_manifest", manifest), ("LockToThemeIndex", 0));
            root.SetActive(true);
        }

        /// <summary>The flag manager: the flag (one child per score) and every popup it hands out.</summary>
        private static void GolfFlags(GameObject go)
        {
            // The flag prefab gets one inactive child per eFlagScore name, in the enum's order:
            // for example, k100 becomes "flag_k100".
            var flag = Prefab("Flag");
            var flags = new List<GameObject>();
            foreach (var n in System.Enum.GetNames(typeof(GolfFlagController.eFlagScore)))
            {
                var f = Obj("flag_" + n, flag.transform, active: false);
                Renderer(f, "Flag");
                flags.Add(f);
            }
            // The flag controller receives the children in that same order.
            Add<GolfFlagController>(flag, ("m_flags", flags));
            flag.AddComponent<GolfFlagAnimTweaker>();
            var score = GolfPopper.ePopperType.kScore;
            var message = GolfPopper.ePopperType.kBasicMessage;
            // Message popups carry fixed text. Score, time and final-hole popups other than the
            // two with text are left blank for the code to fill.
            Add<GolfFlagManager>(go, ("m_flagBlueprint", flag),
                ("m_tryAgainBlueprint", Popper("pop_tryAgain", message, "Try again!")),
                ("m_popperGenericBlueprint", Popper("pop_score", score)),
                ("m_lowValHoleInOnePopBlueprint", Popper("pop_holeInOne1", score)),
                ("m_medValHoleInOnePopBlueprint", Popper("pop_holeInOne2", score)),
                ("m_hiValHoleInOnePopBlueprint", Popper("pop_holeInOne3", score)),
                ("m_bestValHoleInOnePopBlueprint", Popper("pop_holeInOneStreak", score)),
                ("m_bonusTimeBlueprint", Popper("pop_bonusTime", GolfPopper.ePopperType.kTime)),
                ("m_FinalHolePopper", Popper("pop_finalHole", GolfPopper.ePopperType.kFinalHole, "Final hole!")),
                ("m_FinalHoleInOnePopper", Popper("pop_finalHoleInOne", GolfPopper.ePopperType.kFinalHole, "Final hole in one!")),
                ("m_bonusHolePopper", Popper("pop_bonusHole", score)),
                ("m_bonusHoleInOnePopper1", Popper("pop_bonusHoleInOne1", score)),
                ("m_bonusHoleInOnePopper2", Popper("pop_bonusHoleInOne2", score)),
                ("m_bonusHoleInOnePopper3", Popper("pop_bonusHoleInOne3", score)),
                ("m_bonusHoleInOnePopper4", Popper("pop_bonusHoleInOne4", score)),
                ("m_endOfGameHolePopper", Popper("pop_endOfGame", message, "You made it!")),
                ("m_extraBallPopper", Popper("pop_extraBall", message, "Extra ball!")));
        }

        /// <summary>The strip of four slots in front of the tee, fed from a flat and a ringed target.</summary>
        private static void GolfStrip(GameObject go)
        {
            var slots = new List<GolfSpawnContainer>();
            // Four slots in a line at z 6, 10, 14 and 18, each scaled between 0.75 and 1.5.
            for (int i = 0; i < 4; i++)
                slots.Add(Add<GolfSpawnContainer>(Obj("Slot " + (i + 1), go.transform, new Vector3(0, 0, 6 + 4 * i)), ("m_minScaleSize", 0.75f), ("m_maxScaleSize", 1.5f)));
            // Targets enter at z 30 and leave at z −6, so they pass the slots in that direction.
            // Each target is made from either the flat or the ringed blueprint.
            Add<GolfTargetManager>(go, ("m_spawners", slots), ("m_targetBlueprints", new List<GolfTargetBase> { FlatTarget(), RingTarget() }),
                ("m_beginningBoardPosition", Obj("BoardStart", go.transform, new Vector3(0, 0, 30)).transform),
                ("m_leavingBoardPosition", Obj("BoardEnd", go.transform, new Vector3(0, 0, -6)).transform),
                ("m_offBoardHorzDistance", 8f), ("m_moveDelayDelta", 0.25f), ("m_minMaxHorzFinalX", 0.5f));
        }

        private static GolfTargetBase FlatTarget()
        {
            var prefab = Prefab("FlatTarget");
            var anim = Obj("Anim", prefab.transform);
            // One basic hole, size 2 and height 0.2, worth k100; both its green and its cup go
            // into m_targets.
            var (green, cup) = Hole(anim.transform, Vector3.zero, GolfFlagController.eFlagScore.k100, GolfTargetValue.eTargetType.kBasicHole, 2f, 0.2f);
            return Add<GolfBasicTargetController>(prefab, ("m_spinRange", 30f), ("m_targets", new List<GameObject> { green, cup }));
        }

        private static GolfTargetBase RingTarget()
        {
            var prefab = Prefab("RingTarget");
            var rings = new List<CylinderTargetRing>();
            // Two stacked rings. Ring 0's box is 2.4 wide and 0.2 tall at y 0.1, scoring k200.
            // Ring 1's box is 1.0 wide and 0.4 tall at y 0.2, scoring k300, and only this inner
            // ring counts as a hole in one.
            var scores = new[] { GolfFlagController.eFlagScore.k200, GolfFlagController.eFlagScore.k300 };
            for (int i = 0; i < 2; i++)
            {
                var top = Obj("Top " + i, prefab.transform);
                var box = top.AddComponent<BoxCollider>();
                box.center = new Vector3(0, 0.1f + 0.1f * i, 0);
                box.size = new Vector3(2.4f - i * 1.4f, 0.2f + 0.2f * i, 2.4f - i * 1.4f);
                Renderer(top, "Ring");
                Add<GolfTargetValue>(top, ("m_score", scores[i]), ("m_holeInOne", i == 1));
                var sides = Obj("Sides " + i, prefab.transform);
                // The ring is a plain object rather than a component, so its fields are filled
                // with Set one by one. It gets 0.5 seconds each to inflate and deflate.
                var ring = new CylinderTargetRing();
                Set(ring, "Top", top.transform);
                Set(ring, "Sides", sides.transform);
                Set(ring, "InflateTime", 0.5f);
                Set(ring, "DeflateTime", 0.5f);
                rings.Add(ring);
            }
            return Add<GolfCylinderTargetController>(prefab, ("m_rings", rings));
        }

        /// <summary>A green and the cup in its middle (layer 29 stops the ball at once): each scores the flag's value,
        /// the cup as a hole in one; each takes the other down with it.</summary>
        private static (GameObject green, GameObject cup) Hole(Transform parent, Vector3 at, GolfFlagController.eFlagScore score,
            GolfTargetValue.eTargetType type, float size, float height, int bonusIndex = 0, float cupSize = 0.6f)
        {
            // Green and cup share the parent and the position.
            var green = Obj("Green", parent, at);
            var box = green.AddComponent<BoxCollider>();
            // The green's 0.2-thick box is centred 0.1 below the height, so its top sits exactly
            // at height.
            box.center = new Vector3(0, height - 0.1f, 0);
            box.size = new Vector3(size, 0.2f, size);
            Renderer(green, "Green");
            green.AddComponent<ColorFlasher>();
            var cup = Obj("Cup", parent, at);
            // Layer 29 is the one named AutoStop in Golf.
            cup.layer = 29;
            var cupBox = cup.AddComponent<BoxCollider>();
            // The cup's centre is 0.09 below the height, so its top is 0.01 above the green's. The
            // cup defaults to 0.6 wide, against a green of the given size.
            cupBox.center = new Vector3(0, height - 0.09f, 0);
            cupBox.size = new Vector3(cupSize, 0.2f, cupSize);
            var g = Add<GolfTargetValue>(green, ("m_score", score), ("m_targetType", type), ("m_bonusHoleIndex", bonusIndex));
            var c = Add<GolfTargetValue>(cup, ("m_score", score), ("m_targetType", type), ("m_holeInOne", true), ("m_bonusHoleIndex", bonusIndex));
            // Each value lists the other as its only sibling. The two lists can only be set once
            // both components exist.
            Set(g, "m_siblings", new List<GolfTargetValue> { c });
            Set(c, "m_siblings", new List<GolfTargetValue> { g });
            return (green, cup);
        }

        private static AnimatorControllerAsset GolferController()
        {
            // Idle loops; each swing is entered by the trigger of the same name and returns to
            // Idle when its clip ends.
            var c = new AnimatorControllerAsset("Golfer");
            c.AddState("Idle", 1f, true);
            // Each clip lasts the strike time plus 0.5, with GolferStrikeBall fired at the strike
            // time. A putt is 0.9 s long and strikes at 0.4 s; takeShot is 1.1 s and strikes at
            // 0.6 s.
            foreach (var (trigger, swing) in new[] { ("puttShot", 0.4f), ("takeMidShot", 0.5f), ("takeShot", 0.6f) })
            {
                c.AddState(trigger, Clip(trigger, swing + 0.5f, Event(swing, "GolferStrikeBall")));
                c.AddTransition("Idle", trigger).When(trigger);
                c.AddTransition(trigger, "Idle", exitTime: 1f);
            }
            return c;
        }

        /// <summary>A popup: its text (set by the code for scores and time, fixed for messages), a jump and its end.</summary>
        private static GameObject Popper(string name, GolfPopper.ePopperType type, string fixedText = "")
        {
            var p = Prefab(name);
            var text = Obj("Text", p.transform).AddComponent<TextMeshPro>();
            text.text = fixedText;
            var c = new AnimatorControllerAsset(name);
            c.AddState("Idle", 1f, true);
            // The pop clip is 1.5 s long and fires DestroyPopper at its very end, so each popup
            // removes itself after one jump.
            c.AddState("Pop", Clip("Pop", 1.5f, Event(1.5f, "DestroyPopper")));
            // The three triggers jump, smalljump and time all lead into the same Pop state.
            foreach (var t in new[] { "jump", "smalljump", "time" }) c.AddTransition("Idle", "Pop").When(t);
            Animator(p, c);
            // The burst prefab's name is the popup's name plus "Fx", so every popup gets its own.
            Add<GolfPopper>(p, ("m_popperType", type), ("m_genericText", text), ("m_genericFxBlueprint", Fx(name + "Fx")));
            return p;
        }

        private static GameObject Fx(string name)
        {
            // Effect prefab: a particle system plus the transient component, used for the golfer's
            // swing effects, the splash and the popups.
            var p = Prefab(name);
            p.AddComponent<ParticleSystem>();
            Add<Uno.ParticleSystemTransient>(p);
            return p;
        }

        private static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

        private static Renderer Renderer(GameObject go, string material)
        {
            var r = go.AddComponent<MeshRenderer>();
            r.material = Mat(material);
            return r;
        }

        private static Gradient Ramp(Color from, Color to)
        {
            var g = new Gradient();
            // Two colour keys at the ends and full alpha throughout, so only the colour changes
            // along the ramp.
            g.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            return g;
        }

        /// <summary>Ground of a block: a k0 surface (a bad shot) from z -4 to the block's end.</summary>
        private static GameObject BlockRoot(string name, float length, out Transform t)
        {
            // The block root is built inactive; every block builder switches it on as its last
            // step.
            var root = Obj(name, active: false);
            t = root.transform;
            var ground = Obj("Ground", t);
            var box = ground.AddComponent<BoxCollider>();
            // The box is centred at length/2 − 4 with that length. For length 24 it spans z −4 to
            // 20, and for 30 it spans −4 to 26.
            box.center = new Vector3(0, -0.5f, length / 2 - 4);
            box.size = new Vector3(16, 1, length);
            Renderer(ground, "Grass");
            Add<GolfTargetValue>(ground, ("m_score", GolfFlagController.eFlagScore.k0), ("m_nonDestructable", true));
            return root;
        }

        [Scene("GolfBlockTee")]
        public static void GolfBlockTee()
        {
            // Tee block, 24 long.
            var root = BlockRoot("GolfBlockTee", 24, out var t);
            var pond = Obj("Pond", t, new Vector3(-6, 0, 16));
            // Layer 4 is Unity's built-in Water layer. The pond's box top is at y 0.02, just above
            // the ground.
            pond.layer = 4;
            var water = pond.AddComponent<BoxCollider>();
            water.center = new Vector3(0, -0.48f, 0);
            water.size = new Vector3(4, 1, 10);
            Renderer(pond, "Water");

            var windmill = Obj("Windmill", t, new Vector3(6, 0, 14));
            // The windmill sails spin about their forward axis at a speed of 90.
            Add<Uno.Golf.Spinner>(Obj("Sails", windmill.transform, new Vector3(0, 2, -0.5f)), ("m_spin", true), ("m_spinAxis", Vector3.forward), ("m_spinSpeed", 90f));
            var car = Obj("Car", t, new Vector3(7, 0, 2));
            // The car takes one of three colours through the same renderer it is drawn with.
            Add<CarColorizer>(car, ("m_colors", new List<Color> { Color.red, Color.blue, Color.yellow }), ("m_renderer", Renderer(car, "Car")));
            Add<GolfDrifter>(Obj("Blimp", t, new Vector3(-4, 6, 16)));

            var cloud = Prefab("Cloud");
            var stamps = new List<GameObject>();
            // Each cloud prefab has three stamp children, all handed to its controller.
            for (int i = 0; i < 3; i++) { var s = Obj("Stamp " + i, cloud.transform); Renderer(s, "Cloud"); stamps.Add(s); }
            Add<GolfCloudController>(cloud, ("m_stampClouds", stamps));
            Add<GolfClouds>(Obj("Clouds", t, new Vector3(0, 8, 10)), ("m_cloudBlueprints", new List<GameObject> { cloud }));

            // A balloon drifting on a spline beside the strip: the ball passes through it (layer 26) for bonus time.
            var spline = Obj("BalloonPath", t).AddComponent<SKSpline>();
            // Each control point is a child of the spline object, in path order.
            foreach (var p in new[] { new Vector3(7, 3, 6), new Vector3(5, 3.5f, 8), new Vector3(7, 3, 10) }) Obj("Point", spline.transform, p);
            var balloon = Obj("Balloon", t, new Vector3(6, 3, 8));
            balloon.layer = 26;
            var trigger = balloon.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 0.5f;
            // The animator moves the balloon along the path at speed 1. The spline is assigned
            // before the speed.
            var follower = balloon.AddComponent<SKSplineAnimator>();
            follower.SetSpline(spline);
            follower.Speed = 1f;
            Add<GolfBalloonController>(balloon, ("m_balloon", Renderer(balloon, "Balloon")), ("m_balloonColors", new List<Color> { Color.red, Color.magenta }));

            var worm = Obj("Worm", t, new Vector3(3, 0, 4));
            // Only the worm is hidden on startup. Its length of 24 matches the ground this block
            // was built with.
            Add<GolfBlockStartup>(root, ("m_stuffToHideOnStartup", new List<GameObject> { worm }), ("m_length", 24f));
            root.SetActive(true);
        }

        [Scene("GolfBlockHoles")]
        public static void GolfBlockHoles()
        {
            var root = BlockRoot("GolfBlockHoles", 24, out var t);
            // Local helper: a linker holding a hole of size 4 at height 0.02, with an optional
            // bush. Without a bush, the second entry of m_myHole is null.
            GolfHoleLinker Linker(string name, Vector3 at, GolfFlagController.eFlagScore score, bool withBush)
            {
                var linker = Obj(name, t, at);
                var hole = Obj("Hole", linker.transform);
                Hole(hole.transform, Vector3.zero, score, GolfTargetValue.eTargetType.kBasicHole, 4f, 0.02f);
                GameObject bush = null;
                if (withBush) { bush = Obj("Bush", linker.transform); Renderer(bush, "Bush"); }
                return Add<GolfHoleLinker>(linker, ("m_myHole", new[] { hole, bush }));
            }
            // Holes A and B score k200 and k300; only hole C, worth k500, has a bush.
            var a = Linker("Hole A", new Vector3(-4, 0, 4), GolfFlagController.eFlagScore.k200, false);
            var b = Linker("Hole B", new Vector3(4, 0, 10), GolfFlagController.eFlagScore.k300, false);
            var c = Linker("Hole C", new Vector3(-3, 0, 16), GolfFlagController.eFlagScore.k500, true);
            var withC = new List<GolfHoleLinker> { a, b, c };
            var withoutC = new List<GolfHoleLinker> { a, b };
            // Courses 1, 3 and 5 use all three holes, while courses 2 and 4 leave out C.
            Add<GolfHolePicker>(Obj("HolePicker", t), ("m_course1", withC), ("m_course2", withoutC), ("m_course3", withC), ("m_course4", withoutC), ("m_course5", withC));
            Add<GolfBlockStartup>(root, ("m_length", 24f));
            root.SetActive(true);
        }

        [Scene("GolfBlockVolcano")]
        public static void GolfBlockVolcano()
        {
            // Volcano block, 30 long, so its ground reaches z 26.
            var root = BlockRoot("GolfBlockVolcano", 30, out var t);
            var finalHole = Obj("golf_finalHole", t, new Vector3(0, 0, 4));
            var final = Obj("Hole", finalHole.transform);
            // The final hole stays once played: its state controller swaps the green and cup for the played hole.
            var open = Obj("Before", final.transform);
            var (green, cup) = Hole(open.transform, Vector3.zero, GolfFlagController.eFlagScore.k500, GolfTargetValue.eTargetType.kFinalHole, 4f, 0.02f);
            var played = Obj("After", final.transform);
            Renderer(played, "PlayedHole");
            // The controller swaps the Before child, holding the green and cup, for the After
            // child with the played-hole mesh.
            var state = Add<GolfTargetStateController>(final, ("m_beforeState", open), ("m_afterState", played));
            // Both green and cup get the same state controller, so either one can switch the final
            // hole over.
            Set(green.GetComponent<GolfTargetValue>(), "m_stateController", state);
            Set(cup.GetComponent<GolfTargetValue>(), "m_stateController", state);
            // The linker's hole list is the final hole with no bush, and it is used for all five
            // courses.
            var linker = Add<GolfHoleLinker>(finalHole, ("m_myHole", new GameObject[] { final, null }));
            var course = new List<GolfHoleLinker> { linker };
            Add<GolfHolePicker>(Obj("HolePicker", t), ("m_course1", course), ("m_course2", course), ("m_course3", course), ("m_course4", course), ("m_course5", course));

            var volcano = Obj("volcano", t, new Vector3(0, 3, 16));
            volcano.AddComponent<BoxCollider>().size = new Vector3(12, 6, 8);
            Renderer(volcano, "Rock");
            // Two lava strips, at x −4.5 and 4.5 and height 6, are level with the crater.
            foreach (var x in new[] { -4.5f, 4.5f })
            {
                var lava = Obj("hotStuff", t, new Vector3(x, 6, 16));
                lava.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 6);
                Renderer(lava, "Lava");
            }

            // Ledges up the volcano's face, then the crater: the bonus round's holes, flagged one after another.
            var holes = new Transform[5];
            // Ledge i sits at x −4.5 + 3i and y 1 + 1.2i: from (−4.5, 1) up to (4.5, 4.6). Scores
            // rise from k100 to k500. Each ledge passes its index as the bonus index and uses a
            // 1.2 cup.
            var ledgeScores = new[] { GolfFlagController.eFlagScore.k100, GolfFlagController.eFlagScore.k200, GolfFlagController.eFlagScore.k300, GolfFlagController.eFlagScore.k500 };
            for (int i = 0; i < 4; i++)
            {
                var ledge = Obj("BonusLedge " + i, t, new Vector3(-4.5f + 3 * i, 1 + 1.2f * i, 11));
                Hole(ledge.transform, Vector3.zero, ledgeScores[i], GolfTargetValue.eTargetType.kBonusHole, 2f, 0.2f, i, 1.2f);
                holes[i] = ledge.transform;
            }
            var crater = Obj("Crater", t, new Vector3(0, 6, 16));
            // The crater takes bonus index 4 and slot 4 after the four ledges, and it is the
            // end-of-game hole with a 2-wide cup.
            Hole(crater.transform, Vector3.zero, GolfFlagController.eFlagScore.k500, GolfTargetValue.eTargetType.kEndofGameHole, 3f, 0.05f, 4, 2f);
            holes[4] = crater.transform;

            var bonus = Obj("BonusHoleManager", t);
            Animator(bonus, BonusController());
            // The manager receives the five hole transforms in flag order, matching the Bonus0 to
            // Bonus4 states.
            Add<BonusHoleManager>(bonus, ("m_finalHoles", holes));
            Add<GolfBlockStartup>(root, ("m_length", 30f));
            root.SetActive(true);
        }

        /// <summary>The bonus round: StartBonus flags the first ledge, each "nexthole" the next, and after the crater the
        /// game ends; layer 1 rumbles the volcano, layer 2 shows the bonus sign.</summary>
        private static AnimatorControllerAsset BonusController()
        {
            var c = new AnimatorControllerAsset("BonusHoles");
            c.AddState("Idle", 1f, true);
            // The loop chains the states. The first leaves Idle on StartBonus, and each later one
            // leaves the previous state on nexthole.
            string previous = null;
            for (int i = 0; i < 5; i++)
            {
                // Each bonus state fires RequestBonusFlag 0.1 s in, with its index as the int
                // parameter, so state i asks for hole i's flag.
                var flag = Event(0.1f, "RequestBonusFlag");
                flag.intParameter = i;
                c.AddState("Bonus" + i, Clip("Bonus" + i, 1f, flag));
                c.AddTransition(previous ?? "Idle", "Bonus" + i).When(previous == null ? "StartBonus" : "nexthole");
                previous = "Bonus" + i;
            }
            // After Bonus4, the next nexthole enters End, which fires ForceGameOver one second
            // into its two-second clip.
            c.AddState("End", Clip("End", 2f, Event(1f, "ForceGameOver")));
            c.AddTransition(previous, "End").When("nexthole");
            c.AddState("Still", 1f, true, layer: 1);
            // The rumble clip lasts 2 s and fires RumbleOff at its end, then returns to Still.
            c.AddState("Rumble", Clip("Rumble", 2f, Event(2f, "RumbleOff")), layer: 1);
            c.AddTransition("Still", "Rumble", layer: 1).When("rumble");
            c.AddTransition("Rumble", "Still", exitTime: 1f, layer: 1);
            c.AddState("NoSign", 1f, true, layer: 2);
            // The bonus sign shows for 3 s after ShowBonusSign, then returns to NoSign.
            c.AddState("BonusSign", 3f, layer: 2);
            c.AddTransition("NoSign", "BonusSign", layer: 2).When("ShowBonusSign");
            c.AddTransition("BonusSign", "NoSign", exitTime: 1f, layer: 2);
            return c;
        }
    }
}
