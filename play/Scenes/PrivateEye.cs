// The PrivateEye scene (photo hunt): the round, the photo target manager with its levels, a turntable carrying
// the spawners and their spawn points (point, parent, group and meta spawners), a sky with a spline-borne bird and
// a skydiver, the target prefabs with their photo reactions, and the phone camera held on each player's wand.
using CustomLorvavioScript;
using Framework;
using PrivateEye;
using SplineKitPro;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;
using PhotoSpawnPoint = PrivateEye.SpawnPoint;
using Spawner = PrivateEye.Spawner;
using PhotoSpawnGroup = PrivateEye.SpawnGroup;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The scene attribute maps the name to PrivateEyeScene.Build.
        /// </summary>
        [Scene("PrivateEye")]
        public static void PrivateEye() { PrivateEyeScene.Build(); }
    }

    internal static class PrivateEyeScene
    {
        /// <summary>
        /// Round sounds. PE_Meow, PE_Bark and PE_Tweet are the react sounds given to the cat, dog
        /// and bird.
        /// </summary>
        public static readonly string[] PrivateEyeSounds =
        {
            "Instructions", "PrivateEye_Commentary_General", "PE_SpecialTarget", "PE_NewTarget", "PE_Miss01", "PE_CameraInOut",
            "PE_Zoom01", "PE_Shot01", "PE_Hit01", "VO_Miss", "VO_SizePenalty", "VO_FramingPenalty", "VO_PerfectPhoto",
            "PE_Meow", "PE_Bark", "PE_Tweet",
        };

        public static void Build()
        {
            var round = Round.Add("PrivateEye", 60f, 2, PrivateEyeSounds);
            // Built inactive and switched on at the end, so every Awake sees its serialized fields, as on a scene load.
            var root = Obj("PrivateEye", active: false);

            // The table box is centred at y = -0.05 with height 0.1, so its top is at y = 0, where
            // spawn points and the feet of targets stand. It is 1.2 on each side.
            Obj("Table", root.transform, new Vector3(0, -0.05f, 0)).AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.1f, 1.2f);
            var turntable = Add<Turntable>(Obj("Turntable", root.transform), ("m_requiredInput", 0.5f), ("m_rotateTime", 0.5f));

            // The cat, gnome and dog are 0.06, 0.05 and 0.07 boxes. The gnome gets no sound, so it
            // gets no PhotoReactAudio.
            GameObject cat = Animal("Cat", 0.06f, "PE_Meow"), gnome = Animal("Gnome", 0.05f, null), dog = Animal("Dog", 0.07f, "PE_Bark");
            Add<PhotoReactPunch>(cat, ("m_duration", 0.3f), ("m_scaleOffset", new Vector3(0.2f, 0.2f, 0.2f)));
            Add<PhotoReactShake>(gnome, ("m_duration", 0.4f), ("m_shakeRotStrength", new Vector3(0, 30, 0)));
            var sparkle = Prefab("Sparkle");
            // Each sparkle removes itself after 1 s. The gnome spawns it as a child when
            // photographed.
            Add<TimedDestroy>(sparkle, ("m_Lifetime", 1f));
            Add<PhotoReactInstantiate>(gnome, ("m_prefab", sparkle), ("m_setAsChild", true));
            // The dog's states map to State values 1 to 4: Sit, SitReact, Sleep, SleepReact.
            Animated(dog, "PrivateEye/Data/Dog", "Sit", "SitReact", "Sleep", "SleepReact");
            dog.AddComponent<PhotoReactAnimation>();

            // The porch starts at the back of the table, the garden row at the front; each row's points stand side by side.
            var porch = Spawner<PointSpawner>("Porch", turntable.transform, true, cat, gnome);
            Set(porch, "m_SpawnPoints", new[] { Point("Porch Left", porch.transform, -0.12f, 0.3f), Point("Porch Right", porch.transform, 0.12f, 0.3f) });
            // The garden is given no spawn list; its Bed points are only created as its children.
            // Each bed has two states, Sit and Sleep.
            var garden = Spawner<ParentSpawner>("Garden", turntable.transform, false, dog);
            Point("Bed Left", garden.transform, -0.25f, -0.3f, "Sit", "Sleep");
            Point("Bed Right", garden.transform, 0.05f, -0.3f, "Sit", "Sleep");
            var street = Spawner<GroupSpawner>("Street", turntable.transform, false, cat, gnome);
            // Both groups stand on the front row at z = -0.3: Hedge at x -0.15 and 0.15, Path at
            // -0.05 and 0.25.
            Set(street, "m_groups", new[] { Group("Hedge", street.transform, -0.15f, 0.15f), Group("Path", street.transform, -0.05f, 0.25f) });
            var anywhere = Spawner<MetaSpawner>("Anywhere", turntable.transform, false, dog);
            // The meta spawner draws from garden and street, the same spawners that the Garden
            // level uses.
            Set(anywhere, "m_spawners", new Spawner[] { garden, street });

            // The sky stays put while the table turns: a bird rides a kite line from the start, a skydiver drops in.
            var bird = Animal("Bird", 0.05f, "PE_Tweet");
            bird.AddComponent<PhotoReactSpline>();
            // The kite and sky spawners hang off the root, not the turntable, so turning the table
            // does not move them.
            var kite = Spawner<PointSpawner>("Kite", root.transform, false, bird);
            // The line runs from x -0.25 to 0.25 at height 0.3 and z -0.3, at speed 0.05,
            // ping-ponging between the ends.
            var kiteLine = Mover("Kite Line", kite.transform, new Vector3(-0.25f, 0.3f, -0.3f), new Vector3(0.25f, 0.3f, -0.3f), 0.05f, SKSplineAnimator.eLoopMode.PingPong);
            Add<StartSplineAnimatorDelayed>(kiteLine.gameObject, ("m_delay", 2f));
            // The spawn point is on the moving object itself, with one state and no rotation
            // offset, so the bird is placed on the line.
            Set(kite, "m_SpawnPoints", new[] { Add<PhotoSpawnPoint>(kiteLine.gameObject, ("m_states", States(Vector3.zero))) });
            var sky = Spawner<PointSpawner>("Sky", root.transform, false, Skydiver());
            // The drop runs from y 0.6 down to 0.1 once. Its animator starts disabled, so it does
            // not move until it is enabled.
            var dropZone = Mover("Drop Zone", sky.transform, new Vector3(0.08f, 0.6f, -0.25f), new Vector3(0.08f, 0.1f, -0.25f), 0.04f, SKSplineAnimator.eLoopMode.Once);
            dropZone.enabled = false;
            Set(sky, "m_SpawnPoints", new[] { Add<PhotoSpawnPoint>(dropZone.gameObject, ("m_states", States(Vector3.zero))) });

            var manager = Obj("PhotoTargetManager", root.transform).AddComponent<PhotoTargetManager>();
            // Levels are listed in play order. Each gives a name, a time limit in seconds, a
            // target count and its spawners; for example, Garden allows 10 s for 2 targets drawn
            // from garden and street.
            Set(manager, "m_levels", new[]
            {
                Level("Porch", 20f, 1, porch), Level("Garden", 10f, 2, garden, street), Level("Leftovers", 15f, 1, anywhere),
                Level("Kite", 15f, 1, kite), Level("Sky", 20f, 1, sky),
            });

            // Each player's phone on their wand, with a display of the target and its timer; player two's when the lobby chose two players.
            PhotoTargetManager.PlayerData Player(int p, Vector3 displayPosition)
            {
                // Player 1 keeps unsuffixed names and player 2 gets " 2", which keeps the two
                // players' objects apart.
                string suffix = p == 1 ? "" : " " + p;
                var display = Obj("Display" + suffix, root.transform, displayPosition);
                TextMeshPro Text(string name, float y) => Obj(name + suffix, display.transform, new Vector3(0, y, 0)).AddComponent<TextMeshPro>();
                // The holder follows wand p - 1 of the round, so player 1 uses wand 0.
                var holder = Add<FollowCamera>(Obj("PhoneHolder" + suffix, root.transform), ("cameraTransform", round.Wands[p - 1]), ("m_followType", FollowInput.eFollowType.Parent));
                var phone = Phone(holder.transform, manager, turntable, round.PointsTextPrefab.GetComponent<PointsText>(), (TiltFive.PlayerIndex)p, suffix);
                return new PhotoTargetManager.PlayerData
                {
                    m_camera = phone, m_phoneHolder = holder, m_Turntable = turntable, m_previewDisplay = Shown(Obj("TargetDisplay" + suffix, display.transform)),
                    m_timerDisplay = Text("TargetTimer", -0.1f), m_tutorialText = Text("Tutorial", 0.2f), m_specialText = Text("Special", 0.1f),
                    m_displayRoot = display.transform, pointer = Obj("Pointer", phone.transform, new Vector3(0, 0, 0.05f)), playerIndex = (TiltFive.PlayerIndex)p,
                    m_startOffset = new Vector3(0, 0.3f, 0), m_moveTime = 0.5f, instructions = round.Instructions, m_GameTimer = round.Timer,
                };
            }
            // Two players are set up only when the lobby asked for more than one. Their displays
            // sit mirrored at x = 0.6 and -0.6.
            Set(manager, "m_players", MultiglassesLobby.desiredPlayerCount > 1
                ? new[] { Player(1, new Vector3(0.6f, 0.3f, 0.2f)), Player(2, new Vector3(-0.6f, 0.3f, 0.2f)) }
                : new[] { Player(1, new Vector3(0.6f, 0.3f, 0.2f)) });
            // Activated last, after all the fields above are set.
            root.SetActive(true);
        }

        private static MeshRenderer Shown(GameObject go)
        {
            var r = go.AddComponent<MeshRenderer>();
            // Each call makes a new Standard material, so no two renderers share one.
            r.sharedMaterial = new Material(Shader.Find("Standard"));
            return r;
        }

        /// <summary>A target prefab: its preview picture, a box a little above its feet, and a react sound if it has one.</summary>
        private static GameObject Animal(string name, float size, string sound, bool special = false)
        {
            var prefab = Prefab(name);
            // The preview is a blank 64×64 texture named after the target; m_special is false
            // unless asked.
            Add<PhotoTarget>(prefab, ("m_previewTexture", new Texture2D(64, 64) { name = name }), ("m_special", special));
            // The body's centre is raised by size / 2 + 0.01, so the box floats 0.01 above the
            // table top. For the cat (0.06) the centre is at 0.04 and the box spans 0.01 to 0.07.
            var body = Obj("Body", prefab.transform, new Vector3(0, size / 2 + 0.01f, 0));
            body.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
            Shown(body);
            if (sound != null) Add<PhotoReactAudio>(prefab, ("m_reactSounds", new[] { sound }));
            return prefab;
        }

        /// <summary>An Animator whose int parameter "State" picks the state, and the AnimationController data naming them.</summary>
        private static void Animated(GameObject go, string data, params string[] states)
        {
            var c = new AnimatorControllerAsset(go.name);
            c.AddState("Idle", 1f, true);
            for (int i = 0; i < states.Length; i++)
            {
                c.AddState(states[i], 1f, true);
                // State i is entered when the State parameter equals i + 1, through a transition
                // with no source state that cannot re-enter itself. State 0 matches no condition,
                // so Idle stays.
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i + 1).canTransitionToSelf = false;
            }
            // The parameter is added after the transitions that test it.
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            Animator(go, c);
            Add<AnimationController>(go, ("m_dataname", data));
        }

        private static T Spawner<T>(string name, Transform parent, bool exclusive, params GameObject[] targets) where T : Spawner
        {
            var go = Obj(name, parent);
            var selector = Add<RandomObjectSelector>(go, ("m_objects", targets), ("m_exclusive", exclusive));
            // Every spawner spawns 1 or 2 targets, picked by its random selector.
            return Add<T>(go, ("m_selection", selector), ("m_minSpawns", 1), ("m_maxSpawns", 2));
        }

        /// <summary>A spawn point on the table at (x, z), facing the table's front, with one state per animation given.</summary>
        private static PhotoSpawnPoint Point(string name, Transform parent, float x, float z, params string[] animations)
        {
            var go = Obj(name, parent);
            // The world position is set directly at table height (y = 0), not a local offset, so
            // the parent's placement does not shift the point.
            go.transform.position = new Vector3(x, 0, z);
            // The 180° Y rotation turns spawned targets toward the front of the table.
            return Add<PhotoSpawnPoint>(go, ("m_states", States(new Vector3(0, 180, 0), animations)));
        }

        private static PhotoSpawnPoint.SpawnState[] States(Vector3 rotation, params string[] animations)
        {
            // An empty animation list becomes one state with an empty animation, so every point
            // has at least one state.
            if (animations.Length == 0) animations = new[] { "" };
            return System.Array.ConvertAll(animations, a => new PhotoSpawnPoint.SpawnState { rotationOffset = rotation, animation = a });
        }

        private static PhotoSpawnGroup Group(string name, Transform parent, float x1, float x2)
        {
            var go = Obj(name, parent);
            // Group points always sit on the front row at z = -0.3, and the group spawns at most
            // one target.
            Point(name + " 1", go.transform, x1, -0.3f);
            Point(name + " 2", go.transform, x2, -0.3f);
            return Add<PhotoSpawnGroup>(go, ("m_maxSpawns", 1));
        }

        /// <summary>An object carried along a straight spline from a to b.</summary>
        private static SKSplineAnimator Mover(string name, Transform parent, Vector3 a, Vector3 b, float speed, SKSplineAnimator.eLoopMode loop)
        {
            var spline = Obj(name + " Path", parent).AddComponent<SKSpline>();
            // Two child points at a and b, in world positions, make the straight path.
            Obj("Point", spline.transform).transform.position = a;
            Obj("Point", spline.transform).transform.position = b;
            var go = Obj(name, parent);
            // The carried object starts at a, where the spline begins.
            go.transform.position = a;
            var animator = go.AddComponent<SKSplineAnimator>();
            animator.SplineGameObject = spline.gameObject;
            animator.Speed = speed;
            animator.LoopMode = loop;
            return animator;
        }

        /// <summary>The special target: a skydiver under a parachute, hidden until it is asked for.</summary>
        private static GameObject Skydiver()
        {
            // The skydiver is the only target built with special set.
            var prefab = Animal("Skydiver", 0.05f, null, special: true);
            // Skydiver states map to State values 1 to 4: Parachute, FlyReact, Fall, Land.
            Animated(prefab, "PrivateEye/Data/Skydiver", "Parachute", "FlyReact", "Fall", "Land");
            var chute = Obj("Parachute", prefab.transform, new Vector3(0, 0.15f, 0));
            chute.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.02f, 0.08f);
            var body = chute.AddComponent<Rigidbody>();
            // The parachute is a kinematic body 0.15 above the skydiver's origin.
            // SkydiverController receives it along with its detach velocity and drag.
            body.isKinematic = true;
            Add<SkydiverController>(prefab, ("m_parachute", body), ("m_parachuteDetachVelocity", new Vector3(0, 0.05f, 0.02f)), ("m_parachuteDrag", 4f),
                ("m_parachuteFloatTime", 3f), ("m_endRotation", new Vector3(0, 0, 90)), ("m_rotateTime", 0.5f), ("m_fallSpeed", 0.5f));
            return prefab;
        }

        private static PhotoTargetManager.Level Level(string name, float seconds, int count, params Spawner[] spawners)
        {
            var level = new PhotoTargetManager.Level();
            // All four level fields are assigned through Set by name rather than through an
            // initializer.
            Set(level, "m_name", name);
            Set(level, "m_timeLimit", seconds);
            Set(level, "m_targetCount", count);
            Set(level, "m_spawners", spawners);
            return level;
        }

        /// <summary>A player's phone on their wand: lens camera, live preview, border, overlay, texts, target preview and laser.</summary>
        private static PhotoCamera Phone(Transform holder, PhotoTargetManager manager, Turntable turntable, PointsText pointsText, TiltFive.PlayerIndex player, string suffix)
        {
            var phone = Obj("Phone" + suffix, holder);
            var lens = Obj("Lens", phone.transform).AddComponent<Camera>();
            // A 32° field of view with clip planes from 0.01 to 5 covers the table scale, which is
            // about a metre.
            lens.fieldOfView = 32f;
            lens.nearClipPlane = 0.01f;
            lens.farClipPlane = 5f;
            var preview = Shown(Obj("Preview", phone.transform, new Vector3(0, 0.02f, -0.03f)));
            // The preview quad is turned -90° about X and scaled to 0.012 by 0.008.
            preview.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            preview.transform.localScale = new Vector3(0.012f, 1f, 0.008f);
            TextMesh Text(string name, string text, bool active = true)
            {
                // Every phone text sits at the same spot, 0.07 up and 0.03 back. The miss and
                // tutorial texts start hidden.
                var t = Obj(name + suffix, phone.transform, new Vector3(0, 0.07f, -0.03f), active).AddComponent<TextMesh>();
                t.text = text;
                return t;
            }
            var laser = Obj("Laser", phone.transform);
            var line = laser.AddComponent<LineRenderer>();
            // The laser is cast from the lens, in 20 segments, and its hit mask covers every
            // layer.
            var pointer = Add<LaserPointer>(laser, ("m_LineRenderer", line), ("m_SegmentCount", 20), ("m_SegmentScale", 5), ("m_HitMask", (LayerMask)~0),
                ("m_LaserOrigin", lens.transform));
            // The camera also covers every layer. Scores are +100 for a perfect photo, -25 for
            // framing and -50 for a miss.
            return Add<PhotoCamera>(phone, ("m_LaserPointer", pointer), ("m_PhoneLocation", phone.transform), ("m_Camera", lens),
                ("m_Border", Shown(Obj("Border", phone.transform, active: false))), ("m_ZoomText", Text("ZoomText", "")),
                ("m_MissText", Text("MissText", "MISS!", false)), ("m_TutorialText", Text("TutorialText", "", false)),
                ("m_TargetPreview", Shown(Obj("TargetPreview", phone.transform))), ("m_TargetTimer", Text("PhoneTimer", "")),
                ("m_Turntable", turntable), ("m_Preview", preview), ("m_Overlay", Obj("Overlay", phone.transform, active: false).transform),
                ("m_PreviewMinExtent", Obj("PreviewMin", phone.transform).transform), ("m_PreviewMaxExtent", Obj("PreviewMax", phone.transform).transform),
                ("m_CullingMask", (LayerMask)~0), ("m_DefaultZoom", 1f), ("m_MaxZoom", 3f), ("m_ZoomSpeed", 1f), ("m_PreviewSize", 1.25f),
                ("m_TransitionTime", 0.3f), ("shuttleCircle", Obj("ShutterCircle", phone.transform, active: false)), ("m_PhotoResolution", 256),
                ("m_PointsTextPrefab", pointsText), ("m_FlashMaterial", new Material(Shader.Find("Standard")) { name = "Flash" }),
                ("m_SnapshotTime", 0.3f), ("m_ReactTime", 1f), ("m_PerfectScore", 100), ("m_TargetSize", 0.03f), ("m_MinSize", 0.005f),
                ("m_FramingPenalty", -25), ("m_MissPenalty", -50), ("m_TargetManager", manager), ("m_PlayerIndex", player));
        }
    }
}
