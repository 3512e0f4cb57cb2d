// The CopterCapture scenes ("Bombz Away"): the board of flipping tiles and nav points, the zombie door and spawner,
// two bomb conveyors, the crowd avatar and two copters with claws, driven by GameControllerBase and its wave
// manifest; and the two older one-copter modes on the same board: GameController (pops with coloured hats carried
// to score zones) and GameControllerVariantA (bombs carried to the disposal chute).
using System.Collections.Generic;
using CopterCapture;
using TheDrop;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Push-pops and tile contents are put on this layer, and bombs get 1 &lt;&lt; 8 (256) as
        /// their mask. The mask and the layer must stay the same index.
        /// </summary>
        public const int BombableLayer = 8;

        /// <summary>
        /// The sound names passed to Round.Add for all three CopterCapture scenes.
        /// </summary>
        public static readonly string[] CopterCaptureSounds =
        {
            "BombzAway_Instructions", "BombzAway_Commentary_General", "BombzAway_Commentary_BombDropped", "BombzAway_Commentary_LaserBomb",
            "BombzAway_Commentary_BrainBomb", "BombzAway_Commentary_PushPopsBombed", "BombzAway_Commentary_BombExplodesWOHittingPushPops",
            "BombzAway_Commentary_ZombiesEnter", "BombzAway_PostGame", "Episodes_AudienceVO_SingleBoo", "AU_Clap", "AU_Cheer",
            "SE_PropellerLoop", "SE_HookDrop", "SE_HookHit", "SE_HookReturn", "SE_ClawCapture", "SE_ClawRelease", "SE_FlashAudio",
            "SE_TargetShellClose", "SE_TargetExplosion", "SE_TargetNozzleFire", "SE_TileFlipOpen", "SE_TileFlipClose",
            "SE_ZombieFootsteps", "PushPopVO_Zombie", "Derp", "StrangeScream", "VO_StarHit", "VO_TimeBonus", "VO_NiceBonus",
            "G_TargetHit", "SE_BombExplosion", "SE_LaserBomb", "SE_TimeBonus",
        };

        /// <summary>The tiles' (and nav points') places: 4 columns by 3 rows, index = row * 4 + column.</summary>
        private static Vector3 TileSpot(int i) { return new Vector3(-7.5f + 5f * (i % 4), 0f, -5f + 5f * (i / 4)); }

        /// <summary>
        /// The full game builds the board, the tiles, the nav points, the spawner and the bomb
        /// conveyors first. It then builds the wave manifest and the controller, and wires each
        /// piece into the controller by field name.
        /// </summary>
        [Scene("CopterCapture")]
        public static void CopterCapture()
        {
            // The round's points text prefab, score meter, instructions and timer are all used
            // further down.
            var round = Round.Add("CopterCapture", 90f, 2, CopterCaptureSounds);
            LayerMask.Define("Bombable", BombableLayer);
            // This one PointsText is shared by the push-pop and bonus prefabs.
            var points = round.PointsTextPrefab.GetComponent<PointsText>();
            PlayerScores(round.ScoreMeter);

            Board();
            var tiles = Obj("Tiles");
            // The tiles sit on TileSpot's 5-unit grid, raised 0.1. Each is 4.5 units wide, which
            // leaves 0.5 units between tiles. For example, tile 5 is column 1, row 1, at (-2.5,
            // 0.1, 0), and tile 11 is at (7.5, 0.1, 5).
            for (int i = 0; i < 12; i++)
            {
                var tile = Obj("Tile " + i, tiles.transform, TileSpot(i) + new Vector3(0, 0.1f, 0));
                tile.AddComponent<BoxCollider>().size = new Vector3(4.5f, 0.2f, 4.5f);
                tile.AddComponent<Tile>();
            }
            // The nav points use the same spots, so nav point i lies under tile i.
            var nav = NavPoints(12, TileSpot);
            // Spawner reparents the door under itself, which is why the controller later finds it
            // with GetComponentInChildren.
            var spawner = Spawner(Door("Zombie Door", new Vector3(0, 0, 11)), PushPop(points, false));
            // The plain bomb is given a lifetime of 10, and the laser and meat bombs 6 each.
            var bomb = BombPrefab("Bomb", Bomb.BombType.Bomb, 10f);
            var laser = BombPrefab("LaserBomb", Bomb.BombType.LaserBomb, 6f);
            var brain = BombPrefab("MeatBomb", Bomb.BombType.MeatBomb, 6f);
            // The side value -1 builds the left conveyor and 1 the right. Each spawner at x ±14, z
            // -4 is turned 180 degrees to face -z, toward its turn trigger at z -10. The turn sets
            // the direction to (-side, 0, 0), which points toward x 0, where the end trigger at x
            // ±1 cleans up. For example, side -1 gives a direction of (1, 0, 0).
            foreach (var side in new[] { -1f, 1f })
            {
                Add<BombSpawner>(Obj("BombSpawner", null, new Vector3(14 * side, 0.5f, -4)), ("m_Bomb", bomb), ("m_LaserBomb", laser),
                    ("m_MeatBomb", brain), ("m_SpawnDelay", 4f), ("m_LaserStart", 25f), ("m_MeatStart", 40f)).transform.rotation = Quaternion.Euler(0, 180, 0);
                var turn = Obj("Conveyor Turn", null, new Vector3(14 * side, 0.5f, -10));
                Trigger(turn, new Vector3(1, 2, 1));
                Add<TRIG_DirectionChange>(turn, ("m_NewDirection", new Vector3(-side, 0, 0)));
                Trigger(Obj("Conveyor End", null, new Vector3(side, 0.5f, -10)), new Vector3(1, 2, 1)).gameObject.AddComponent<TRIG_BombCleanup>();
            }

            // The manifest is created in memory at run time and not loaded from an asset.
            var manifest = ScriptableObject.CreateInstance<WaveManifest>();
            manifest.name = "WaveManifest";
            manifest.SpawnBombs = true;
            // Each entry gives the maximum and minimum push-pop counts, the refill time, and then
            // its tiles. A tile's name must be one of TileController's names, and its second
            // number is a tile index from 0 to 11. For example, "BombTarget" at 5 uses
            // TileSpot(5), which is (-2.5, 0, 0). There are seven waves here.
            manifest.Waves = new List<WaveArray>
            {
                Wave(6, 3, 8f, new TileStruct("BombTarget", 5, 0, false), new TileStruct("AddTime", 1, 0, false)),
                Wave(8, 4, 8f, new TileStruct("BombTarget", 6, 0, false), new TileStruct("BonusPoints", 7, 0, false)),
                Wave(10, 5, 6f, new TileStruct("BombTarget", 5, 45, true), new TileStruct("BonusPoints", 7, 0, false)),
                Wave(10, 5, 6f, new TileStruct("BombTarget", 1, 0, false), new TileStruct("BombTarget", 10, 0, false), new TileStruct("AddTime", 4, 0, false)),
                Wave(10, 5, 6f, new TileStruct("BombTarget", 6, 0, true), new TileStruct("BonusPoints", 0, 0, false), new TileStruct("AddTime", 11, 0, false)),
                // After the last wave the game steps back five, so a manifest needs more than five waves.
                Wave(12, 6, 5f, new TileStruct("BombTarget", 2, 0, false), new TileStruct("BombTarget", 9, 90, true)),
                Wave(12, 6, 5f, new TileStruct("BombTarget", 5, 0, false), new TileStruct("BonusPoints", 10, 0, false), new TileStruct("AddTime", 3, 0, false)),
            };

            var game = Obj("GameController");
            // The names and the prefabs are matched by position. "BombTarget" goes with
            // BombTargetPrefab, "BonusPoints" with BonusPrefab and "AddTime" with AddTimePrefab,
            // so both lists have to stay in the same order.
            Add<TileController>(game, ("m_TilesParent", tiles.transform), ("m_TileObjectNames", new List<string> { "BombTarget", "BonusPoints", "AddTime" }),
                ("m_TileObjects", new List<GameObject> { BombTargetPrefab(), BonusPrefab(points), AddTimePrefab() }));
            // The controller has to exist before the copters are built, because each copter stores
            // it as m_GameController.
            var controller = game.AddComponent<GameControllerBase>();
            var copter1 = Copter("Copter1", PlayerIndex.One, new Vector3(-10, 6, -9), controller, true);
            var copter2 = Copter("Copter2", PlayerIndex.Two, new Vector3(10, 6, -9), controller, true);
            // Set writes these fields by name. The door comes from the spawner's children, because
            // Spawner made the door a child of it.
            Set(controller, "m_Door", spawner.GetComponentInChildren<DoorOpener>());
            Set(controller, "m_Copter", copter1);
            Set(controller, "m_CopterPly2", copter2);
            Set(controller, "m_PopSpawner", spawner);
            Set(controller, "m_WaveManifest", manifest);
            Set(controller, "m_NavController", nav);
            controller.instructions = round.Instructions;
            controller.m_GameTimer = round.Timer;
            // The debug object is handed the same controller instance.
            Obj("RCDebug").AddComponent<RCDebugCopterCapture>().gameController = controller;

            Obj("BombExplosionTracker").AddComponent<BombExplosionTracker>();
            var smoke = Obj("Destruction Smoke", null, new Vector3(0, 0, 12));
            smoke.AddComponent<ParticleSystem>();
            smoke.AddComponent<DestructionVFXController>();
            // The avatar is at the far end of the table, at z 14, and the player platform at the
            // near end, at z -14.
            Avatar(new Vector3(0, 0, 14));
            Platform(new Vector3(0, 0, -14));
        }

        [Scene("CopterCapturePops")]
        public static void CopterCapturePops()
        {
            // This is the older one-copter mode with pops and coloured hats.
            var round = Round.Add("CopterCapture", 90f, 1, CopterCaptureSounds);
            // This mode uses the hatted push-pop.
            round.Instructions.SetActive(true); // the older modes open with the instructions up
            var points = round.PointsTextPrefab.GetComponent<PointsText>();
            Board();
            // This mode has 16 nav points on a 4 × 4 grid from -7.5 to 7.5 on both axes, for
            // example i = 15 at (7.5, 0, 7.5), in place of TileSpot's 4 × 3 grid.
            NavPoints(16, i => new Vector3(-7.5f + 5f * (i % 4), 0f, -7.5f + 5f * (i / 4)));
            var pop = PushPop(points, true);
            Spawner(Door("Zombie Door", new Vector3(0, 0, 11)), pop);
            var game = Obj("GameController");
            game.AddComponent<AudioSource>();
            // There is no GameControllerBase here, so null is passed. onlyBombs is false, so the
            // claw is not limited to bombs.
            var copter = Copter("Copter1", PlayerIndex.One, new Vector3(0, 6, -10), null, false);
            var spawns = new List<Transform>();
            // Three spawn points at x -6, 0 and 6, z 10, all children of the controller object.
            foreach (var x in new[] { -6f, 0f, 6f }) spawns.Add(Obj("PopSpawn", game.transform, new Vector3(x, 0, 10)).transform);
            var grinder = Obj("Grinder", game.transform).AddComponent<AudioSource>();
            grinder.playOnAwake = false;
            grinder.clip = new AudioClip("Grinder", 3f);
            // Inside Scenes, the bare name CopterCapture resolves to the scene method above.
            // global:: reaches the CopterCapture namespace instead.
            Add<global::CopterCapture.GameController>(game, ("m_DoorA", Door("Door A", new Vector3(-6, 0, 11)).gameObject), ("m_DoorB", Door("Door B", new Vector3(6, 0, 11)).gameObject),
                ("m_DoorC", Door("Door C", new Vector3(-12, 0, 6)).gameObject), ("m_DoorCenter", Door("Door Center", new Vector3(0, 0, 0)).gameObject),
                ("m_Copter", copter), ("m_PushPop", pop), ("m_GrinderAudio", grinder), ("m_EndGameClip", new AudioClip("Siren", 4f)),
                ("SpawnLocs", spawns), ("m_Light", Obj("Light").AddComponent<Light>()));
            // There are four score zones, each 5 units wide and spaced 6 apart, at z -12. The
            // colour is zone % 3, so the zones get 0, 1, 2, 0, and only zone 3 is special.
            int zone = 0;
            foreach (var x in new[] { -9f, -3f, 3f, 9f })
            {
                var trig = Obj("ScoreZone " + zone, null, new Vector3(x, 1f, -12));
                Trigger(trig, new Vector3(5, 2, 4));
                Obj("Sparkle", trig.transform).AddComponent<ParticleSystem>();
                var audio = trig.AddComponent<AudioSource>();
                Add<ScoreTrig>(trig, ("m_PointsTextPrefab", points), ("m_SpecialTrigger", zone == 3), ("m_Color", zone % 3),
                    ("m_GoodSound", new AudioClip("GoodDrop", 1f)), ("m_BadSound", new AudioClip("BadDrop", 1f)), ("m_Audio", audio));
                zone++;
            }
        }

        [Scene("CopterCaptureBombs")]
        public static void CopterCaptureBombs()
        {
            // This is the older one-copter mode with bombs, which uses the 60-second value.
            var round = Round.Add("CopterCapture", 60f, 1, CopterCaptureSounds);
            round.Instructions.SetActive(true); // the older modes open with the instructions up
            LayerMask.Define("Bombable", BombableLayer);
            var points = round.PointsTextPrefab.GetComponent<PointsText>();
            Board();
            NavPoints(12, TileSpot);
            var pop = PushPop(points, false);
            Spawner(Door("Zombie Door", new Vector3(0, 0, 11)), pop);
            Obj("BombExplosionTracker").AddComponent<BombExplosionTracker>();
            var bombSpots = Obj("BombSpawns");
            // Two bomb spawn points at x ±12, z -10. Their parent is passed as the spawn group.
            foreach (var x in new[] { -12f, 12f }) Obj("BombSpawn", bombSpots.transform, new Vector3(x, 0.5f, -10));
            var pops = Obj("Pops");
            // Six copies of the pop prefab go on the even tile spots 0, 2, 4, 6, 8 and 10. For
            // example, TileSpot(2) is (2.5, 0, -5). Setting the name drops the "(Clone)" suffix
            // that Instantiate adds.
            for (int i = 0; i < 6; i++) UnityEngine.Object.Instantiate(pop, TileSpot(i * 2), Quaternion.identity, pops.transform).name = "PushPop";
            var chute = Obj("Disposal Chute", null, new Vector3(0, 0.5f, 12));
            // The chute trigger sits at z 12.
            Trigger(chute, new Vector3(4, 2, 3));
            Obj("Flames", chute.transform).AddComponent<ParticleSystem>();
            chute.AddComponent<AudioSource>();
            Add<BombDisposalTrig>(chute, ("m_PointsTextPrefab", points), ("m_DisposalSound", new AudioClip("Disposal", 1f)));
            var game = Obj("GameController");
            game.AddComponent<AudioSource>();
            var copter = Copter("Copter1", PlayerIndex.One, new Vector3(-10, 6, -9), null, true);
            // This mode builds its own bomb prefab, separate from any other scene's.
            Add<GameControllerVariantA>(game, ("m_SpawnDelay", 5f), ("m_DoorCenter", Door("Door Center", new Vector3(0, 0, 13))), ("m_Copter", copter),
                ("m_PushPop", pop), ("m_Bomb", BombPrefab("Bomb", Bomb.BombType.Bomb, 10f)), ("m_BombSpawnGroup", bombSpots.transform),
                ("m_PopSpawnGroup", pops.transform), ("m_PointsTextPrefab", points), ("m_Light", Obj("Light").AddComponent<Light>()));
        }

        /// <summary>
        /// The module setter writes through to the system, so a particle system passes through this
        /// unchanged except that it no longer plays on awake. It returns the same system so calls
        /// can be chained.
        /// </summary>
        private static ParticleSystem Quiet(ParticleSystem ps)
        {
            var main = ps.main;
            main.playOnAwake = false;
            return ps;
        }

        private static WaveArray Wave(int max, int min, float refill, params TileStruct[] tiles)
        {
            // Each wave starts with an empty NavPositions list.
            return new WaveArray(tiles) { name = "Wave", NavPositions = new List<int>(), MaxPushPops = max, MinPushPops = min, TimeBeforeRefill = refill };
        }

        private static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            // The collider is returned so callers can set its center or reach its gameObject.
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
            return box;
        }

        /// <summary>Each player's own score digits on the shared meter.</summary>
        private static void PlayerScores(ScoreMeter meter)
        {
            // The digits are new children of the meter, one set for each player.
            meter.m_playerOneDigits = Obj("Score P1", meter.transform).AddComponent<TextMeshPro>();
            meter.m_playerTwoDigits = Obj("Score P2", meter.transform).AddComponent<TextMeshPro>();
        }

        /// <summary>The table floor; landing bombs thud on it.</summary>
        private static void Board()
        {
            // The floor is centred at y -0.5 with a height of 1, so its top is at y 0. At 32 × 30
            // it spans x ±16 and z ±15, which covers every spot set up in these scenes.
            var floor = Obj("Floor", null, new Vector3(0, -0.5f, 0));
            floor.AddComponent<BoxCollider>().size = new Vector3(32, 1, 30);
            var thud = floor.AddComponent<AudioSource>();
            thud.playOnAwake = false;
            thud.clip = new AudioClip("Thud", 0.3f);
            // The collide component is given the same clip that the source holds.
            Add<SoundOnCollide>(floor, ("m_HitSound", thud.clip), ("m_HitAudio", thud));
        }

        private static NavController NavPoints(int count, System.Func<int, Vector3> spot)
        {
            var go = Obj("NavPoints");
            // The points are named "Point i" in index order, and each is placed at spot(i). The
            // NavController is added last, once every point is already a child.
            for (int i = 0; i < count; i++) Obj("Point " + i, go.transform, spot(i));
            return go.AddComponent<NavController>();
        }

        private static AnimatorControllerAsset Controller(string name, (string param, AnimatorControllerParameterType type)[] parameters, params string[] states)
        {
            var c = new AnimatorControllerAsset(name);
            // Every state is added with a length of 1 and true. Parameters are added after the
            // states.
            foreach (var s in states) c.AddState(s, 1f, true);
            foreach (var (p, t) in parameters) c.AddParameter(p, t);
            return c;
        }

        private static DoorOpener Door(string name, Vector3 position)
        {
            var go = Obj(name, null, position);
            var slide = go.AddComponent<AudioSource>();
            slide.playOnAwake = false;
            slide.clip = new AudioClip("DoorSlide", 0.5f);
            // One controller asset is shared by the door and the pre-door animators.
            var c = new AnimatorControllerAsset("Door");
            c.AddState("Closed", 1f, true);
            c.AddState("Open", 1f, true);
            // The door opens while the OpenDoor bool is true, since If with a threshold of 0 tests
            // for true. It closes again when OpenDoor is false.
            c.AddTransition("Closed", "Open").When("OpenDoor", AnimatorConditionMode.If, 0f);
            c.AddTransition("Open", "Closed").WhenNot("OpenDoor");
            return Add<DoorOpener>(go, ("m_DoorAnimator", Animator(Obj("Door", go.transform), c)), ("m_PreDoorAnimator", Animator(Obj("PreDoor", go.transform), c)));
        }

        private static PushPopSpawner Spawner(DoorOpener door, GameObject pop)
        {
            // The spawner sits one unit in front of the door along -z. The door is reparented with
            // worldPositionStays true, so it keeps its world position.
            var go = Obj("PushPopSpawner", null, door.transform.position + new Vector3(0, 0, -1));
            door.transform.SetParent(go.transform, true);
            return Add<PushPopSpawner>(go, ("m_PushPop", pop), ("m_Door", door));
        }

        /// <summary>A push-pop zombie: walks the nav points, knocked over by blasts; with a hat in the older mode.</summary>
        private static GameObject PushPop(PointsText points, bool hat)
        {
            var pop = Prefab("PushPop");
            // This layer is the one in the bomb's layer mask.
            pop.layer = BombableLayer;
            var capsule = pop.AddComponent<CapsuleCollider>();
            // The capsule's center of 0.75 and height of 1.5 make it stand on y 0 and reach up to
            // 1.5.
            capsule.center = new Vector3(0, 0.75f, 0);
            capsule.height = 1.5f;
            // The body is kinematic, so the nav agent moves the pop and not physics forces.
            pop.AddComponent<Rigidbody>().isKinematic = true;
            var agent = pop.AddComponent<NavMeshAgent>();
            agent.speed = 2f;
            Animator(pop, Controller("PushPop", new[] { ("State", AnimatorControllerParameterType.Int) }, "Idle"));
            // The animation data is named by the path string. AnimController gets this
            // AnimationController as its reference.
            var anim = Add<AnimationController>(pop, ("m_dataname", "CopterCapture/Data/PushPopAnimation"));
            Add<AnimController>(pop, ("m_AnimController", anim));
            Quiet(Obj("Splat", pop.transform).AddComponent<ParticleSystem>());
            var voice = Obj("Voice", pop.transform).AddComponent<AudioSource>();
            var steps = Obj("Steps", pop.transform).AddComponent<AudioSource>();
            // Each pop is worth 100 points. Voice and footsteps play on separate child sources.
            Add<PushPopController>(pop, ("m_Nav", agent), ("m_Points", 100), ("m_PointsText", points), ("m_AudioMain", voice), ("m_AudioSecondary", steps),
                ("m_FootstepsClip", new AudioClip("Footsteps", 1f)), ("m_ScreamClip", new AudioClip("Scream", 1f)));
            if (hat)
            {
                Material Mat(string n) { return new Material(Shader.Find("Standard")) { name = n }; }
                // The hat sits at 1.6, just above the capsule's top at 1.5.
                var hatRenderer = Obj("Hat", pop.transform, new Vector3(0, 1.6f, 0)).AddComponent<MeshRenderer>();
                hatRenderer.material = Mat("Hat");
                Add<HatController>(pop, ("m_MatBlue", Mat("Blue")), ("m_MatGreen", Mat("Green")), ("m_MatYellow", Mat("Yellow")), ("m_HatRenderer", hatRenderer));
            }
            return pop;
        }

        private static GameObject BombPrefab(string name, Bomb.BombType type, float lifetime)
        {
            var bomb = Prefab(name);
            bomb.AddComponent<SphereCollider>().radius = 0.5f;
            bomb.AddComponent<Rigidbody>().isKinematic = true;
            Add<BombMover>(bomb, ("m_Speed", 1.5f));
            // Only the laser bomb gets SE_LaserBomb. The plain bomb and the meat bomb both get
            // SE_BombExplosion.
            Add<AudioSourceManager>(bomb, ("m_soundName", type == Bomb.BombType.LaserBomb ? "SE_LaserBomb" : "SE_BombExplosion"), ("m_type", AudioSourceManager.eType.ONESHOT_3D));
            ParticleSystem Particles(string n) { return Quiet(Obj(n, bomb.transform).AddComponent<ParticleSystem>()); }
            var normal = Obj("Shell", bomb.transform);
            normal.AddComponent<MeshRenderer>();
            var flash = Obj("RedFlash", bomb.transform).AddComponent<MeshRenderer>();
            // The red flash renderer starts disabled.
            flash.enabled = false;
            GameObject exploded = null;
            // Only the meat bomb gets an exploded-state object, created inactive. For the others,
            // m_ExplodedState is left null.
            if (type == Bomb.BombType.MeatBomb) exploded = Obj("Brains", bomb.transform, active: false);
            // Only the laser bomb gets an animator, with a StartLaser trigger.
            if (type == Bomb.BombType.LaserBomb) Animator(bomb, Controller("LaserBomb", new[] { ("StartLaser", AnimatorControllerParameterType.Trigger) }, "Idle"));
            // The explosion radius of 2.5 is half the 5-unit tile spacing. The layer mask is built
            // from BombableLayer.
            Add<Bomb>(bomb, ("m_Lifetime", lifetime), ("m_ExplosionRadius", 2.5f), ("m_ExplosionForce", 300f), ("m_ExplosionUpForce", 2f), ("m_BombType", type),
                ("m_RedFlash", flash), ("m_Explosion", Particles("Explosion")), ("m_FuseParticles", Particles("Fuse")), ("m_LaserParticles", Particles("Laser")),
                ("m_LayerMask", (LayerMask)(1 << BombableLayer)), ("m_NormalBombState", normal), ("m_ExplodedState", exploded));
            return bomb;
        }

        /// <summary>Tile contents are built upside down about the tile's centre (the tile flips them up).</summary>
        private static GameObject TileObject(string name, out ParticleSystem particles)
        {
            // Tile contents go on the Bombable layer. The burst sits 0.5 up and is kept quiet, and
            // it is handed out through the out parameter for callers that need it.
            var go = Prefab(name);
            go.layer = BombableLayer;
            particles = Quiet(Obj("Burst", go.transform, new Vector3(0, 0.5f, 0)).AddComponent<ParticleSystem>());
            return go;
        }

        private static GameObject BombTargetPrefab()
        {
            var target = TileObject("BombTarget", out _);
            var pull = target.AddComponent<SphereCollider>();
            // The radius-3 trigger is a separate sphere from any solid collider.
            pull.radius = 3f;
            pull.isTrigger = true;
            var c = new AnimatorControllerAsset("BombTarget");
            c.AddState("Open", 1f, true);
            c.AddState("BombTargetCloseAndFire", 2f);
            c.AddState("BombTargetFire", 1f);
            // Both fire states return to Open when their clip ends, at an exit time of 1.
            // CloseAndFire lasts 2 and Fire lasts 1.
            c.AddTransition("BombTargetCloseAndFire", "Open", exitTime: 1f);
            c.AddTransition("BombTargetFire", "Open", exitTime: 1f);
            Animator(target, c);
            var nozzles = new List<GameObject>();
            foreach (var yaw in new[] { 0f, 90f, 180f, 270f })
            {
                var n = Obj("Nozzle", target.transform);
                n.transform.localRotation = Quaternion.Euler(0, yaw, 0);
                // The rotated offset places each nozzle 1.2 units out, behind its own forward, so
                // every nozzle faces the target's centre line. For example, yaw 0 gives (0, 0.6,
                // -1.2) facing +z, and yaw 90 gives (-1.2, 0.6, 0) facing +x.
                n.transform.localPosition = n.transform.localRotation * new Vector3(0, 0.6f, -1.2f);
                nozzles.Add(n);
            }
            // The attach point sits 1 unit above the target's origin.
            Add<BombTarget>(target, ("m_Nozzles", nozzles.ToArray()), ("m_BombPullForce", 4f), ("m_AttachPoint", Obj("AttachPoint", target.transform, new Vector3(0, 1, 0)).transform));
            return target;
        }

        private static GameObject BonusPrefab(PointsText points)
        {
            var bonus = TileObject("BonusPoints", out var burst);
            var box = bonus.AddComponent<BoxCollider>();
            // The box runs from y 0 to 1.5. A bonus is worth 1000 points.
            box.center = new Vector3(0, 0.75f, 0);
            box.size = new Vector3(1.5f, 1.5f, 1.5f);
            Add<BonusPoints>(bonus, ("m_PointValue", 1000), ("m_PointsTextPrefab", points), ("m_ExplosionParticles", burst));
            return bonus;
        }

        private static GameObject AddTimePrefab()
        {
            // The text prefab is built first so its TimerUpText can be handed to AddTime.
            var timeUp = Prefab("TimerUpText");
            timeUp.AddComponent<TextMeshPro>();
            Add<TimerUpText>(timeUp, ("m_Offset", new Vector3(0, 1, 0)), ("m_RiseTime", 0.5f), ("m_WaitTime", 0.3f), ("m_AbsorbTime", 0.4f), ("m_TimerUpSound", "SE_TimeBonus"));
            var clock = TileObject("AddTime", out var burst);
            var box = clock.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.75f, 0);
            box.size = new Vector3(1.5f, 1.5f, 1.5f);
            // An AddTime tile adds 15 seconds.
            Add<AddTime>(clock, ("m_Seconds", 15), ("m_TimerUpPrefab", timeUp.GetComponent<TimerUpText>()), ("m_ExplosionParticles", burst));
            return clock;
        }

        /// <summary>A copter (body, line, claw home) and its claw hanging on a locked joint.</summary>
        private static CopterController Copter(string name, PlayerIndex player, Vector3 position, GameControllerBase game, bool onlyBombs)
        {
            var copter = Obj(name, null, position);
            var body = copter.AddComponent<Rigidbody>();
            body.mass = 2f;
            body.drag = 4f;
            // The copter body's rotation is frozen. Its mass of 2 and drag of 4 make it slow to
            // start and quick to stop.
            body.constraints = RigidbodyConstraints.FreezeRotation;
            var home = Obj("ClawHome", copter.transform, new Vector3(0, -1.5f, 0));
            var line = Obj("Cable", copter.transform).AddComponent<LineRenderer>();
            var cube = Obj("Cube", copter.transform).AddComponent<MeshRenderer>();
            cube.material = new Material(Shader.Find("Standard")) { name = "Copter" };

            // The claw is its own root object, not a child of the copter, so it has its own
            // Rigidbody. The joint below ties it to the copter.
            var claw = Obj(name + "Claw", null, home.transform.position);
            var clawBody = claw.AddComponent<Rigidbody>();
            clawBody.mass = 0.1f;
            clawBody.constraints = RigidbodyConstraints.FreezeRotation;
            var joint = claw.AddComponent<ConfigurableJoint>();
            joint.connectedBody = body;
            // The joint locks all three linear motions to the copter body, and FreezeRotation
            // above stops the claw from turning.
            joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
            // The grab trigger is 2 × 3 × 2 and centred 1.5 below the claw, so it reaches from the
            // claw down to 3 units under it.
            var grab = Trigger(claw, new Vector3(2, 3, 2));
            grab.center = new Vector3(0, -1.5f, 0);
            var clawAnim = new AnimatorControllerAsset("Claw");
            clawAnim.AddState("Open", 1f, true);
            clawAnim.AddState("Grab", 0.3f);
            clawAnim.AddState("Closed", 1f, true);
            clawAnim.AddState("Release", 0.3f);
            clawAnim.AddParameter("IsBomb", AnimatorControllerParameterType.Bool);
            clawAnim.AddTransition(null, "Grab").When("Grab");
            // After a grab, the claw stays closed only when IsBomb is true. Otherwise it goes back
            // to Open once the Grab clip has ended.
            clawAnim.AddTransition("Grab", "Closed").When("IsBomb", AnimatorConditionMode.If, 0f);
            clawAnim.AddTransition("Grab", "Open", exitTime: 1f).WhenNot("IsBomb");
            clawAnim.AddTransition(null, "Release").When("Release");
            clawAnim.AddTransition("Release", "Open", exitTime: 1f);
            var controller = copter.AddComponent<CopterController>();
            Add<CopterClaw>(claw, ("m_HookedPositionA", Obj("HookA", claw.transform, new Vector3(0, -0.5f, 0)).transform),
                ("m_HookedPositionB", Obj("HookB", claw.transform, new Vector3(0, -1f, 0)).transform), ("m_Copter", controller),
                ("m_CopterAnimator", Animator(claw, clawAnim)), ("m_OnlyBombs", onlyBombs));
            controller.playerIndex = player;
            // These fields are written by name. For the older modes, game is null.
            foreach (var (f, v) in new (string, object)[] { ("m_GameController", game), ("m_Claw", claw), ("m_Line", line), ("m_ClawHome", home.transform),
                ("m_CubeBody", copter), ("m_CubeRenderer", cube), ("m_MadMat", new Material(Shader.Find("Standard")) { name = "Mad" }) })
                Set(controller, f, v);
            return controller;
        }

        /// <summary>The host avatar at the table's far side: reacts to misses, points and stars, and watches a copter.</summary>
        private static void Avatar(Vector3 position)
        {
            // The avatar is created inactive and activated only after its components are added, so
            // their Awake runs with everything in place.
            var avatar = Obj("Avatar", null, position, active: false);
            Animator(avatar, Controller("Avatar", new[] { ("State", AnimatorControllerParameterType.Int) }, "Idle"));
            Obj("Head", avatar.transform, new Vector3(0, 1.7f, 0));
            Add<AnimationController>(avatar, ("m_dataname", "CopterCapture/Data/AvatarAnimation"));
            Add<CharacterControllerGaze>(avatar, ("m_dataname", "CopterCapture/Data/AvatarGaze"));
            avatar.AddComponent<AvatarController>();
            avatar.SetActive(true);
        }

        /// <summary>The control-platform prop: its stick tilts with the wand stick, its button dips on the trigger.</summary>
        private static void Platform(Vector3 position)
        {
            var go = Obj("Player Platform", null, position);
            // The stick is 1 unit up and the button is 0.5 units to its side.
            Add<PlayerPlatformController>(go, ("m_Stick", Obj("Stick", go.transform, new Vector3(0, 1, 0))), ("m_Button", Obj("Button", go.transform, new Vector3(0.5f, 1, 0))));
        }
    }
}
