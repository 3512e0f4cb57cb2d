// The Pong scene (SmorgasBall pinball-pong): the round with a lives counter, a table walled on three sides with a
// drain behind the paddle, the player's paddle (stick moves it) with its claw (trigger catches, release
// relaunches), the launcher (stick down compresses, back to centre launches through the pipe), the V-G-S letter
// lanes and multiplier lights with their trap doors, bumpers that score, the spinning shield over the black hole,
// and the ball prefabs of the five multiplier levels. The table is in the XZ plane, about 40 by 60 units.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        public const int PongPaddleLayer = 21;

        /// <summary>
        /// Sound names registered with the round. Every SoundGroup and m_soundName string passed to
        /// components below comes from this list, so a new one has to be added here as well.
        /// </summary>
        public static readonly string[] PongSounds =
        {
            "SmorgasBall_Commentary_BallReadyToLaunch", "SmorgasBall_Commentary_CaughtBallReleased",
            "SmorgasBall_Commentary_ExtraBoardElementDropped", "SmorgasBall_Commentary_Launch", "SmorgasBall_Commentary_BallLost",
            "SmorgasBall_Commentary_BallCaught", "SmorgasBall_Commentary_PaddleHit", "SmorgasBall_Commentary_BlackHole",
            "SE_BallGrab", "SE_BallRelease", "SE_BallCatch", "SE_PaddleCooldown", "SE_BallsOut",
        };

        /// <summary>The ball prefabs of one kind for multiplier levels 1-5.</summary>
        private class PongBalls
        {
            /// <summary>
            /// Always five slots, and index 0 holds level 1. Callers read slots 0 to 4 and pass
            /// them as the unsuffixed, 2, 3, 4 and 5 fields.
            /// </summary>
            public GameObject[] Levels = new GameObject[5];
            public GameObject this[int i] => Levels[i];
        }

        /// <summary>
        /// Built again on every PongTable call. PongBallPrefabs and PongPlayer read these slots, so
        /// they must be filled before either of those helpers runs.
        /// </summary>
        private static Material[] s_PongLevelMaterials;
        /// <summary>
        /// One material shared by every ball kind. SwitchBall receives it as m_ballMaterial.
        /// </summary>
        private static Material s_PongSwitchedMaterial;

        [Scene("Pong")]
        public static void Pong() { PongTable(); }

        /// <summary>The table with the board pieces of the other SmorgasBall boards (see PongBoard.cs).</summary>
        [Scene("PongBoard")]
        public static void PongBoardScene() { PongTable(false, true); }

        /// <summary>The table whose manifest asset turns ballpalooza on: one pull launches four balls.</summary>
        [Scene("PongPalooza")]
        public static void PongPalooza() { PongTable(true); }

        /// <summary>Builds the table with its manifest asset, as the scene holds it.</summary>
        private static void PongTable(bool ballpalooza = false, bool boardPieces = false)
        {
            // The layer name is set up before anything is put on it, and the collision rule below
            // depends on that layer.
            LayerMask.Define("PongPaddle", PongPaddleLayer);
            Physics.IgnoreLayerCollision(PongPaddleLayer, PongPaddleLayer);
            // The round is created first because its points text prefab and its root feed the
            // bumpers and the lives counter built below.
            var round = Round.Add("Pong", 120f, 1, PongSounds);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            var manifest = ScriptableObject.CreateInstance<Baqball_Manifest>();
            manifest.name = "Game Manifest";
            manifest.ballpalooza = ballpalooza;
            LivesCounter(round.Root.transform, 3);
            s_PongLevelMaterials = new Material[5];
            // Five level materials, named Level1Ball to Level5Ball. Index i is used as the look of
            // level i + 1, and Ball_Multiplier_Check gets indices 1 to 4 as Level2Ball to
            // Level5Ball.
            for (int i = 0; i < 5; i++) s_PongLevelMaterials[i] = new Material(Shader.Find("Standard")) { name = "Level" + (i + 1) + "Ball" };
            s_PongSwitchedMaterial = new Material(Shader.Find("Standard")) { name = "SwitchedBall" };

            // Bounciness 1 with Maximum combine keeps bounces at full strength whatever material
            // the ball hits. Zero friction with Minimum combine means a contact never adds
            // friction.
            var bounce = new PhysicMaterial("Bounce") { bounciness = 1f, dynamicFriction = 0f, staticFriction = 0f, bounceCombine = PhysicMaterialCombine.Maximum, frictionCombine = PhysicMaterialCombine.Minimum };
            var hitEffect = Prefab("BallHitEffect");
            hitEffect.AddComponent<ParticleSystem>();
            var table = Obj("Table");
            // Walls stand on the left and right edges (x = ±21) and at the top (z = 36). The
            // bottom edge has no wall; the drain trigger at z = -30 covers it instead.
            PongWall("Wall Left", table.transform, new Vector3(-21, 0, 5), new Vector3(2, 4, 70), bounce, hitEffect);
            PongWall("Wall Right", table.transform, new Vector3(21, 0, 5), new Vector3(2, 4, 70), bounce, hitEffect);
            PongWall("Wall Top", table.transform, new Vector3(0, 0, 36), new Vector3(44, 4, 2), bounce, hitEffect);

            // Every ball kind: the board balls by level, the pipe balls that carry them, the claw's launch balls.
            var gpBalls = PongBallPrefabs("GPBall", new Vector3(-18, 0, -24), bounce);
            // Launch balls for the claw get a zero impulse, while board balls get a fixed opening
            // push. For example, GP and SW balls start with (-18, 0, -24) and SE balls with (18,
            // 0, -24).
            var paddleBalls = PongBallPrefabs("PaddleLaunchBall", Vector3.zero, bounce);
            var swBalls = PongBallPrefabs("SWBall", new Vector3(-18, 0, -24), bounce);
            var seBalls = PongBallPrefabs("SEBall", new Vector3(18, 0, -24), bounce);
            var pipeBalls = new PongBalls();
            // Pipe balls come from PongPipeBall, not PongBallPrefabs, so they have no collider or
            // rigidbody; their clips move them.
            for (int i = 0; i < 5; i++) pipeBalls.Levels[i] = PongPipeBall("PipeBall_L" + (i + 1));
            // All five levels of BallS are built, but only level 1 (index 0) is kept and handed to
            // Score_Multiplier.
            var bonusBall = PongBallPrefabs("BallS", new Vector3(0, 0, -30), bounce)[0];

            // The drain behind the paddle and the copter's ball that waits on the launcher for the next launch.
            // The launcher rests on its Static clip, played automatically when the scene starts.
            var launcher = Obj("BallLaunchPlatform", table.transform, new Vector3(17, 0, -22), active: false);
            // Compress and CompressedLoop hold or loop, and Launch plays once over 1.5 s.
            // PongAnimation turns autoplay off, so the launcher switches it back on just below.
            var launcherAnim = PongAnimation(launcher, ("Launcher_Static", 1f, WrapMode.Loop), ("Launcher_Compress", 1f, WrapMode.ClampForever),
                ("Launcher_CompressedLoop", 1f, WrapMode.Loop), ("Launcher_Launch", 1.5f, WrapMode.Once));
            launcherAnim.clip = launcherAnim.GetClip("Launcher_Static");
            launcherAnim.playAutomatically = true;
            // The launcher is built inactive and switched on only after its clip and autoplay are
            // set, so the Animation starts from Launcher_Static.
            launcher.SetActive(true);
            var launchBall = Obj("LaunchBall", table.transform, new Vector3(15, 0, 30));
            // The copter ball rides one unit above the launcher. It is tagged Ball like every
            // other ball, so ball-tag checks also match it.
            var copterBall = Obj("CopterLaunchBall", launcher.transform, new Vector3(0, 1, 0));
            copterBall.tag = "Ball";
            var launchEffect = Obj("LaunchBallEffect", launcher.transform).AddComponent<ParticleSystem>();
            var pusher = Obj("Pusher", launcher.transform);
            PongAnimation(pusher, ("PusherReload", 1.2f, WrapMode.Once));
            var launchPipe = Obj("LaunchPipe", table.transform, new Vector3(19, 0, 5));
            launchPipe.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "PipeDark" };

            // The centre: the spinning shield (GPSphere) and, under it, the black hole it drops to.
            var copterSphere = Obj("CopterSphere", table.transform, new Vector3(0, 8, 10));
            // Two one-shot 2 s clips, one for picking up the centre sphere and one for dropping
            // it.
            PongAnimation(copterSphere, ("Pick Up Center Sphere", 2f, WrapMode.Once), ("Drop Center Sphere", 2f, WrapMode.Once));
            var shield = Obj("GPSphere", table.transform, new Vector3(0, 0, 10));
            // The shield's collider has the same 3-unit radius and centre (0, 0, 10) as the black
            // hole trigger underneath it.
            shield.AddComponent<SphereCollider>().radius = 3f;
            shield.GetComponent<SphereCollider>().sharedMaterial = bounce;
            var spinnerControl = new AnimatorControllerAsset("Spinner");
            // SpinnerFlash lasts 0.3 s and goes back to SpinnerSpin once it has played through
            // (exit time 1).
            spinnerControl.AddState("SpinnerSpin", 1f, true);
            spinnerControl.AddState("SpinnerFlash", 0.3f);
            spinnerControl.AddTransition("SpinnerFlash", "SpinnerSpin", exitTime: 1f);
            var spinnerAnimator = Animator(shield, spinnerControl);
            var markers = Obj("ShieldMarkers", table.transform, new Vector3(0, 0, 16));
            GameObject Marker(string n, bool on) => Obj(n, markers.transform, active: on);
            // The plain numbers One to Three start visible and their lit versions start hidden.
            // BlackHole and Shield_Script both receive all six.
            GameObject one = Marker("One", true), two = Marker("Two", true), three = Marker("Three", true);
            GameObject oneLit = Marker("OneLit", false), twoLit = Marker("TwoLit", false), threeLit = Marker("ThreeLit", false);

            // The black hole starts inactive, sitting under the shield at the same position.
            var blackHole = Obj("BlackHole", table.transform, new Vector3(0, 0, 10), active: false);
            var holeTrigger = blackHole.AddComponent<SphereCollider>();
            holeTrigger.radius = 3f;
            holeTrigger.isTrigger = true;
            var holeBalls = new GameObject[5];
            // One hole ball per level, parented to the hole, tagged Ball and inactive.
            for (int i = 0; i < 5; i++) { holeBalls[i] = Obj("HoleBall_L" + (i + 1), blackHole.transform, active: false); holeBalls[i].tag = "Ball"; }
            // Each sound gets its own child object and an AudioSource that does not play on awake.
            AudioSource Sound(GameObject go, string n) { var a = Obj(n, go.transform).AddComponent<AudioSource>(); a.playOnAwake = false; a.clip = new AudioClip(n, 0.5f); return a; }
            // BlackHole receives all four ball kinds at every level. The unsuffixed name is level
            // 1 and the suffixes 2 to 5 follow index 1 to 4; its spawn location is the hole's own
            // transform.
            Add<BlackHole>(blackHole, ("SWBall", swBalls[0]), ("SWBall2", swBalls[1]), ("SWBall3", swBalls[2]), ("SWBall4", swBalls[3]), ("SWBall5", swBalls[4]),
                ("SEBall", seBalls[0]), ("SEBall2", seBalls[1]), ("SEBall3", seBalls[2]), ("SEBall4", seBalls[3]), ("SEBall5", seBalls[4]),
                ("PipeBall", pipeBalls[0]), ("PipeBall2", pipeBalls[1]), ("PipeBall3", pipeBalls[2]), ("PipeBall4", pipeBalls[3]), ("PipeBall5", pipeBalls[4]),
                ("HoleBall", holeBalls[0]), ("HoleBall2", holeBalls[1]), ("HoleBall3", holeBalls[2]), ("HoleBall4", holeBalls[3]), ("HoleBall5", holeBalls[4]),
                ("CopterSphere", copterSphere), ("GPSphere", shield), ("BallSpawnLocation1", blackHole.transform),
                ("Three", three), ("Two", two), ("One", one), ("ThreeLit", threeLit), ("TwoLit", twoLit), ("OneLit", oneLit),
                ("BallPop1", Sound(blackHole, "BallPop1")), ("BallPop2", Sound(blackHole, "BallPop2")), ("BallInSound", Sound(blackHole, "BallIn")),
                ("SoundPriority", AudioManager.ePriority.MEDIUM), ("SoundGroup", "SmorgasBall_Commentary_BlackHole"), ("WaitTimeVO", 0f));
            // The Shield_Script reference is kept because Score_Multiplier receives it as its
            // Spinner field.
            var shieldScript = Add<Shield_Script>(shield, ("Three", three), ("Two", two), ("One", one), ("ThreeLit", threeLit), ("TwoLit", twoLit), ("OneLit", oneLit),
                ("CopterSphere", copterSphere), ("GPSphere", shield), ("BlackHole", blackHole), ("BallsSpawned", 1), ("SpinnerFlashObj", shield),
                ("SpinnerAnimation", spinnerAnimator), ("SoundPriority", AudioManager.ePriority.MEDIUM), ("WaitTimeVO", 0f));

            // The V-G-S lanes across the top, the multiplier lights, the trap doors and ground bumpers they open.
            var letters = Obj("Letters", table.transform);
            // lit[i] is the hidden letter of lane i, in V, G, S order. The same array feeds
            // VGS_Lights and the multiplier's VLit, GLit and SLit.
            var lit = new GameObject[3];
            string[] names = { "V", "G", "S" };
            for (int i = 0; i < 3; i++)
            {
                // Lanes sit at x = -10 + 10i, so V at -10, G at 0 and S at 10, all at z = 26,
                // under the top wall. Each lane has an 8×4×8 trigger box.
                var lane = Obj("Lane " + names[i], letters.transform, new Vector3(-10 + 10 * i, 0, 26));
                var box = lane.AddComponent<BoxCollider>();
                box.size = new Vector3(8, 4, 8);
                box.isTrigger = true;
                lit[i] = Obj(names[i] + "Lit", lane.transform, active: false);
                lit[i].AddComponent<TextMeshPro>().text = names[i];
                Add<VGS_Lights>(lane, ("Letterlit", lit[i]));
            }
            var xLit = new GameObject[4];
            // Four hidden lights, X2 to X5: index i shows multiplier i + 2.
            for (int i = 0; i < 4; i++) { xLit[i] = Obj("X" + (i + 2) + "lit", letters.transform, active: false); xLit[i].AddComponent<TextMeshPro>().text = "X" + (i + 2); }
            var doors = new GameObject[5];
            // Five trap doors 8 units apart along z = -4, at x = -16, -8, 0, 8 and 16. Each has
            // one open clip that holds on its last frame.
            for (int i = 0; i < 5; i++) { doors[i] = Obj("BumperTrapDoor" + (i + 1), table.transform, new Vector3(-16 + 8 * i, 0, -4)); PongAnimation(doors[i], ("BumperTrapDoorOpen", 1f, WrapMode.ClampForever)); }
            // Both ground-bumper groups start inactive. Score_Multiplier is given both of them.
            var bottomBumpers = Obj("BottomLeftGroundBumpers", table.transform, active: false);
            PongBumper("Ground Bumper Bottom", bottomBumpers.transform, new Vector3(-12, 0, -8), pointsText, bounce);
            var topBumpers = Obj("TopLeftGroundBumpers", table.transform, active: false);
            PongBumper("Ground Bumper Top", topBumpers.transform, new Vector3(-12, 0, 20), pointsText, bounce);
            Add<Score_Multiplier>(Obj("ScoreMultiplier", table.transform), ("VLit", lit[0]), ("GLit", lit[1]), ("SLit", lit[2]),
                ("X2lit", xLit[0]), ("X3lit", xLit[1]), ("X4lit", xLit[2]), ("X5lit", xLit[3]),
                ("TopLeftGroundBumpers", topBumpers), ("BottomLeftGroundBumpers", bottomBumpers),
                ("BumperTrapDoor1", doors[0]), ("BumperTrapDoor2", doors[1]), ("BumperTrapDoor3", doors[2]), ("BumperTrapDoor4", doors[3]), ("BumperTrapDoor5", doors[4]),
                ("BallS", bonusBall), ("LeftSpinner", Obj("LeftSpinner", table.transform, new Vector3(-10, 0, 12)).transform),
                ("MiddleSpinner", Obj("MiddleSpinner", table.transform, new Vector3(0, 0, 20)).transform),
                ("RightSpinner", Obj("RightSpinner", table.transform, new Vector3(10, 0, 12)).transform),
                ("MultiplierEarned", Sound(letters, "MultiplierEarned")), ("Spinner", shieldScript));

            // Bumpers that score, and one that takes points until a switched ball turns it; its bump throws a burst.
            PongBumper("Bumper Left", table.transform, new Vector3(-12, 0, 0), pointsText, bounce);
            // Both plain bumpers use the default score of 100.
            PongBumper("Bumper Right", table.transform, new Vector3(13, 0, 10), pointsText, bounce);
            var burst = Prefab("MinusBumperBurst");
            burst.AddComponent<ParticleSystem>();
            // The minus bumper gives -100 points. Its bump clip fires a "Spawn" event at time 0,
            // and the Spawner added next holds the burst prefab.
            var minus = PongBumper("Minus Bumper", table.transform, new Vector3(14f, 0, 20f), pointsText, bounce, -100, Event(0f, "Spawn"));
            Add<Spawner>(minus, ("m_SpawnPrefab", burst));
            Add<ParticleSpawnModifier>(minus, ("m_ParticleColor", Color.red));

            // The player: the paddle (stick), the launcher controls, the claw, the tutorial prompts.
            var player = PongPlayer(table.transform, paddleBalls, bounce, out var prompts);
            var controls = player.GetComponent<Pong_Player_Controls>();

            // The drain behind the paddle takes the ball and a life; the event drain counts the multi-ball ones.
            var drain = Obj("DeathTrigger1", table.transform, new Vector3(0, 0, -30));
            // The trigger is 60 wide, wider than the 44-unit span of the top wall, and 6 deep
            // around z = -30, ten units behind the paddle.
            var drainBox = drain.AddComponent<BoxCollider>();
            drainBox.size = new Vector3(60, 6, 6);
            drainBox.isTrigger = true;
            Add<AudioSourceManager>(drain, ("m_soundName", "SE_BallsOut"));
            // Reset_Pong_Ball gets the level-1 pipe ball and the launcher as the pipe ball's spawn
            // point, along with everything needed to put a new ball back on the launcher.
            var reset = Add<Reset_Pong_Ball>(drain, ("PipeBall", pipeBalls[0]), ("PongBallSpawnTransform", launchBall.transform), ("PipeBallSpawnTransform", launcher.transform),
                ("GPSphere", shield), ("LaunchBall", launchBall), ("CopterLaunchBall", copterBall), ("LaunchBallEffect", launchEffect), ("Pusher", pusher),
                ("SoundPriority", AudioManager.ePriority.MEDIUM), ("SoundGroup", "SmorgasBall_Commentary_BallLost"), ("WaitTimeVO", 0f));
            // A second drain object at the same spot. It gets no collider here, only
            // Reset_Ball_Event.
            var drainEvent = Obj("DeathTrigger2", table.transform, new Vector3(0, 0, -30));
            drainEvent.AddComponent<Reset_Ball_Event>();

            // The controls are added only here, after the launcher, reset script and prompts
            // exist, and they start disabled.
            Add<Pong_Player_Controls>(player, ("BallLaunchPlatform", launcher), ("LaunchBall", launchBall), ("ResetBallScript", reset),
                ("PipeBall", pipeBalls[0]), ("PipeBall2", pipeBalls[1]), ("PipeBall3", pipeBalls[2]), ("PipeBall4", pipeBalls[3]), ("PipeBall5", pipeBalls[4]),
                ("GPBall", gpBalls[0]), ("GPBall2", gpBalls[1]), ("GPBall3", gpBalls[2]), ("GPBall4", gpBalls[3]), ("GPBall5", gpBalls[4]),
                ("IntroLaunchBall", copterBall), ("LaunchBallEffect", launchEffect), ("LaunchBallGloveSound", Sound(launcher, "LaunchBallGlove")),
                ("GloveCompressSound", Sound(launcher, "GloveCompress")), ("WandTutorial", prompts[0]), ("LaunchPipe", launchPipe),
                ("PipeMaterial", new Material(Shader.Find("Standard")) { name = "PipeLit" }), ("SoundPriority", AudioManager.ePriority.MEDIUM),
                ("SoundGroup", "SmorgasBall_Commentary_Launch"), ("WaitTimeVO", 0f), ("PaddleSound", Sound(player, "PaddleSound")))
                .enabled = false;

            var controller = Obj("GameController");
            Add<global::Pong.GameController>(controller, ("player_movement", player.GetComponent<Pong_Player_Controls>()),
                ("DeathTrigger1", drain), ("DeathTrigger2", drainEvent), ("DeathTrigger3", drain), ("DeathTrigger4", drainEvent),
                ("CopterSphere", copterSphere), ("CenterSphere", shield), ("PipeBall", pipeBalls[0]),
                ("ThumbstickDown", prompts[1]), ("ThumbstickLeftandRight", prompts[2]), ("TriggerHold", prompts[3]),
                ("BallSpawnVFX", Obj("BallSpawnVFX", launcher.transform, active: false)), ("m_Manifest", manifest));
            // Board pieces are built last, only for the PongBoard scene. By then every ball set
            // and the points text already exist.
            if (boardPieces) PongBoardPieces(table.transform, gpBalls, swBalls, seBalls, pipeBalls, pointsText, bounce);
            round.Instructions.SetActive(true);
        }

        /// <summary>
        /// Each clip is registered under its own name with its wrap mode. Autoplay is off, so a
        /// caller that wants a starting clip must set clip and playAutomatically itself, as the
        /// launcher does.
        /// </summary>
        private static Animation PongAnimation(GameObject go, params (string name, float length, WrapMode wrap)[] clips)
        {
            var a = go.AddComponent<Animation>();
            a.playAutomatically = false;
            foreach (var (n, len, wrap) in clips) a.AddClip(new AnimationClip(n, len) { wrapMode = wrap }, n);
            return a;
        }

        private static void PongWall(string name, Transform parent, Vector3 position, Vector3 size, PhysicMaterial bounce, GameObject hitEffect)
        {
            var go = Obj(name, parent, position);
            // Walls share the bounce material. Their Wall script gets a thrust of 10, against 30
            // for balls.
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.sharedMaterial = bounce;
            // This AudioSource is added bare; the hit clips handed to Wall below are the only
            // sounds set up for the wall.
            go.AddComponent<AudioSource>();
            Add<Wall>(go, ("HitSounds", new[] { new AudioClip("WallHit1", 0.3f), new AudioClip("WallHit2", 0.3f) }), ("BallHitEffect", hitEffect), ("thrust", 10f));
        }

        private static GameObject PongBumper(string name, Transform parent, Vector3 position, PointsText pointsText, PhysicMaterial bounce,
            int points = 100, params AnimationEvent[] bumpEvents)
        {
            // Bumpers have a sphere of radius 2 with the bounce material, at y = 0 like the balls.
            var go = Obj(name, parent, position);
            var sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 2f;
            sphere.sharedMaterial = bounce;
            var c = new AnimatorControllerAsset("Bumper");
            // Idle is the resting state. BumperBump lasts 0.3 s, carries the given events on its
            // clip, and goes back to Idle once it has played through.
            c.AddState("Idle", 1f, true);
            c.AddState("BumperBump", Clip("BumperBump", 0.3f, bumpEvents));
            c.AddTransition("BumperBump", "Idle", exitTime: 1f);
            Add<Bumpers>(go, ("BumperAnimation", Animator(go, c)), ("Bumperlight", Obj("Bumperlight", go.transform, active: false)));
            // Points are scored on collision, and only when the caller is tagged Ball, which every
            // ball prefab and ball object here is.
            Add<ScoreTarget>(go, ("m_ScoreMode", ScoreTarget.eScoreMode.OnCollide), ("m_PointsTextPrefab", pointsText), ("m_Points", points), ("m_CallerTag", "Ball"));
            return go;
        }

        /// <summary>A ball of each level: tagged Ball, bouncing on the table plane, its look following the multiplier.</summary>
        private static PongBalls PongBallPrefabs(string name, Vector3 impulse, PhysicMaterial bounce)
        {
            var balls = new PongBalls();
            for (int i = 0; i < 5; i++)
            {
                // Prefabs are named by kind and level, for example GPBall_L3 for index 2.
                var ball = Prefab(name + "_L" + (i + 1));
                ball.tag = "Ball";
                var sphere = ball.AddComponent<SphereCollider>();
                sphere.radius = 0.5f;
                sphere.sharedMaterial = bounce;
                var rb = ball.AddComponent<Rigidbody>();
                rb.useGravity = false;
                // With gravity off, Y position frozen and rotation frozen, the ball stays in the
                // table plane at its spawn height and moves only through its velocity.
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
                // Index i gets level material i, so level 1 balls look like level 1 from the
                // start.
                ball.AddComponent<MeshRenderer>().material = s_PongLevelMaterials[i];
                ball.AddComponent<TrailRenderer>();
                // A ball that has hit a scoring target takes the switched look and turns the minus bumper.
                Add<SwitchBall>(ball, ("m_ballMaterial", s_PongSwitchedMaterial), ("m_trailGradient", new Gradient()), ("m_particleColor", Color.green));
                // The impulse passed in becomes the ball's initialImpulse, and thrust is 30.
                Add<Ball>(ball, ("thrust", 30f), ("initialImpulse", impulse));
                Add<Ball_Multiplier_Check>(ball, ("Level2Ball", s_PongLevelMaterials[1]), ("Level3Ball", s_PongLevelMaterials[2]),
                    ("Level4Ball", s_PongLevelMaterials[3]), ("Level5Ball", s_PongLevelMaterials[4]));
                // The Levels array is filled in order, so balls[i] is level i + 1.
                balls.Levels[i] = ball;
            }
            return balls;
        }

        /// <summary>The ball that rides the pipe (its clip carries it; the board ball appears where it ends).</summary>
        private static GameObject PongPipeBall(string name)
        {
            // A pipe ball is only a tagged prefab with four one-shot clips: right and left pipe
            // runs (1.3 s and 1.5 s) and two 1 s launches.
            var p = Prefab(name);
            p.tag = "Ball";
            PongAnimation(p, ("Ball Right Pipe", 1.3f, WrapMode.Once), ("Ball Left Pipe", 1.5f, WrapMode.Once),
                ("LaunchPipeBallLeft", 1f, WrapMode.Once), ("LaunchPipeBallRight", 1f, WrapMode.Once));
            return p;
        }

        /// <summary>The paddle the stick slides, its claw head with the held ball, and the wand prompts.</summary>
        private static GameObject PongPlayer(Transform parent, PongBalls paddleBalls, PhysicMaterial bounce, out GameObject[] prompts)
        {
            // The player sits at z = -20 on the paddle layer, between the drain at -30 and the
            // trap doors at -4.
            var player = Obj("Player", parent, new Vector3(0, 0, -20));
            player.layer = PongPaddleLayer;
            var cc = player.AddComponent<UnityEngine.CharacterController>();
            cc.radius = 0.5f;
            var paddle = Obj("Paddle", player.transform);
            paddle.layer = PongPaddleLayer;
            var box = paddle.AddComponent<BoxCollider>();
            // The paddle is 8 wide and 1 deep. Its Open and Close clips each hold their last
            // frame.
            box.size = new Vector3(8, 4, 1);
            box.sharedMaterial = bounce;
            PongAnimation(paddle, ("Paddle_Open", 0.3f, WrapMode.ClampForever), ("Paddle_Close", 0.3f, WrapMode.ClampForever));
            paddle.AddComponent<AudioSource>();
            // Paddle hit commentary is given LOW priority and a 3 s WaitTimeVO; every other
            // component here gets MEDIUM and 0.
            Add<Arkanoid_Paddle>(paddle, ("HitSounds", new[] { new AudioClip("PaddleHit", 0.3f) }), ("HitEffect", Obj("HitEffect", paddle.transform).AddComponent<ParticleSystem>()),
                ("PaddleParent", player), ("SoundPriority", AudioManager.ePriority.LOW), ("SoundGroup", "SmorgasBall_Commentary_PaddleHit"), ("WaitTimeVO", 3f));

            // The claw sits 3 units in front of the paddle. Its 8×4×4 grab trigger starts
            // disabled.
            var claw = Obj("Claw", player.transform, new Vector3(0, 0, 3));
            claw.layer = PongPaddleLayer;
            var grab = claw.AddComponent<BoxCollider>();
            grab.size = new Vector3(8, 4, 4);
            grab.isTrigger = true;
            grab.enabled = false;
            var head = Obj("RotaterHead", claw.transform);
            PongAnimation(head, ("Release_Rotater", 0.3f, WrapMode.ClampForever), ("Pack_Rotater", 0.3f, WrapMode.ClampForever));
            // The held ball rides the rotater head, hidden, with the level-1 material. Ball_Grab
            // also gets materials 2 to 5 for the higher levels.
            var held = Obj("PaddleBall", head.transform, new Vector3(0, 0, 1), active: false);
            held.tag = "Ball";
            held.AddComponent<MeshRenderer>().material = s_PongLevelMaterials[0];
            var beam = Obj("EnergyBeam", claw.transform);
            beam.AddComponent<MeshRenderer>();
            var beamControl = new AnimatorControllerAsset("EnergyBeam");
            beamControl.AddState("Deactivate", 0.3f, true);
            beamControl.AddState("Activate", 0.3f, true);
            // Each effect object is named after its sound, and that same name is its m_soundName.
            // The four SE_ names used with it are all in PongSounds.
            AudioSourceManager Sfx(string n) => Add<AudioSourceManager>(Obj(n, claw.transform), ("m_soundName", n));
            // Ball_Grab gets all five paddle launch balls in level order, with the unsuffixed name
            // as level 1.
            Add<Ball_Grab>(claw, ("PaddleBall", held), ("Level2Ball", s_PongLevelMaterials[1]), ("Level3Ball", s_PongLevelMaterials[2]),
                ("Level4Ball", s_PongLevelMaterials[3]), ("Level5Ball", s_PongLevelMaterials[4]),
                ("PaddleLaunchBall", paddleBalls[0]), ("PaddleLaunchBall2", paddleBalls[1]), ("PaddleLaunchBall3", paddleBalls[2]),
                ("PaddleLaunchBall4", paddleBalls[3]), ("PaddleLaunchBall5", paddleBalls[4]), ("Claw", claw),
                ("BallGrab", Sfx("SE_BallGrab")), ("BallRelease", Sfx("SE_BallRelease")), ("BallCatch", Sfx("SE_BallCatch")), ("PaddleCooldown", Sfx("SE_PaddleCooldown")),
                ("Paddle", paddle), ("MainPlayer", player), ("RotaterHead", head), ("EnergyBeam", beam), ("EnergyBeamAnimation", Animator(beam, beamControl)),
                ("BallGrabEffect", Obj("BallGrabEffect", claw.transform).AddComponent<ParticleSystem>()),
                ("SoundPriority", AudioManager.ePriority.MEDIUM), ("SoundGroup", "SmorgasBall_Commentary_BallCaught"), ("WaitTimeVO", 0f));

            var hud = Obj("Prompts", parent);
            // Every prompt is a hidden text object under Prompts.
            GameObject Prompt(string n, string text) { var go = Obj(n, hud.transform, active: false); go.AddComponent<TextMeshPro>().text = text; return go; }
            prompts = new[]
            {
                Prompt("WandTutorial", "Wand"), Prompt("ThumbstickDown", "Pull the stick down, then let go to launch"),
                Prompt("ThumbstickLeftandRight", "Stick left and right moves the paddle"), Prompt("TriggerHold", "Hold the trigger to catch the ball"),
                Prompt("WandThumbstickLeftandRight2", "Stick left and right aims"), Prompt("WandTriggerRelease", "Let go of the trigger to fire"),
            };
            // The tutorial gets prompts 1 to 5. Prompt 0 goes to the player controls as
            // WandTutorial instead.
            Add<BaqBall_Tutorial>(player, ("GloveLauncher", claw), ("WandThumbstickDown", prompts[1]), ("WandThumbstickLeftandRight", prompts[2]),
                ("WandThumbstickLeftandRight2", prompts[4]), ("WandTriggerPress", prompts[3]), ("WandTriggerRelease", prompts[5]));
            return player;
        }
    }
}
