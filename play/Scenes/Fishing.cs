// The Fishing scene ("Fishin' with Karl"): the round, the state manager and its FSM, the fishing pole with the lure
// cursor and the hook it makes, a shallow pond in the diorama (water, bottom, a dock that makes a bad cast), two fish
// spawners on a ring of waypoints (one of rainbow fish), the fish line, the hand of caught fish, the score cans and
// can stack, Karl and his celebration text, the help prompts, the effects, the tubers that bring bonus time, the
// countdown counter and the fishing trophy.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The layer numbers serve twice: as the layers given to names below and as the layer
        /// assigned to the water, dock, hook, catcher and fish objects.
        /// </summary>
        public const int FishLayer = 8, FishCatcherLayer = 9, WaterLayer = 11, HookLayer = 12, BadCastLayer = 24;

        /// <summary>
        /// Handed to Round.Add as the round's sound list; it includes SE_ClockTick, which the
        /// countdown counter plays once it falls under its warning limit.
        /// </summary>
        public static readonly string[] FishingSounds =
        {
            "SE_FailCatch01", "SE_SuccessCatch01", "SE_basicScore", "SE_BigBonus", "SE_Carp", "SE_Cast01", "SE_Reel01", "SE_Splash01",
            "SE_singleShotgunShot2", "SE_shotgunReload", "SE_fishSplat", "SE_canStack", "SE_deflateBalloon", "SE_gainTime",
            "SE_womanScream", "SE_manScream", "SE_ClockTick", "AU_Laugh", "AU_Clap", "AU_Gasp", "AU_Cheer", "AU_Boo",
            "FishinWithKarl_Commentary_Combo", "FishinWithKarl_Commentary_CaughtFish", "FishinWithKarl_Commentary_HaventCaughtFishInFewSeconds",
        };

        /// <summary>What Karl's clips show: the state he plays, as a line.</summary>
        public class ShowKarl : StateMachineBehaviour
        {
            /// <summary>
            /// The state name it logs; Karl's builder fills it with the name of the state it is
            /// attached to.
            /// </summary>
            public string state;
            /// <summary>
            /// Entering, for example, the "Shoot" state logs "Karl: Shoot".
            /// </summary>
            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { Debug.Log("Karl: " + state); }
        }

        /// <summary>
        /// Indexed by (int)eFishColor, so it holds one colour per value the code casts: fish
        /// bodies, the hand's multiplier colours and the five stack cans all read it by that index.
        /// </summary>
        private static readonly Color[] FishColors = { Color.red, Color.blue, Color.green, Color.yellow, Color.magenta };

        [Scene("Fishing")]
        public static void Fishing()
        {
            // Each name is paired with the same constant that the matching objects below are
            // placed on.
            LayerMask.Define("OnlyFish", FishLayer);
            LayerMask.Define("CapsuleTrigger", FishCatcherLayer);
            LayerMask.Define("Water", WaterLayer);
            LayerMask.Define("Hook", HookLayer);
            LayerMask.Define("BadCast", BadCastLayer);
            // The 30 seconds here match the manifest's InitialTimer and the counter's start value.
            var round = Round.Add("Fishing", 30f, 1, FishingSounds);
            // The game's own countdown (Counter) stands where the round's timer would.
            round.Timer.gameObject.SetActive(false);
            // The instructions are switched on at build time rather than left to the round.
            round.Instructions.SetActive(true);
            Obj("ManualGameHandler").AddComponent<CustomLorvavioScript.ManualGameHandler>();

            // Created in memory rather than loaded, and shared with the fishing pole through
            // m_manifest, so these values reach the game only through the pole.
            var manifest = ScriptableObject.CreateInstance<FishingManifest>();
            manifest.name = "Fishing Manifest";
            manifest.InitialTimer = 30f;
            // At most one tuber, each worth 15 seconds of bonus time.
            manifest.MaxTubers = 1;
            manifest.TuberTimeValue = 15f;
            // Parented under the round's root, not the inactive game object, so the counter wakes
            // straight away instead of with the rest of the game.
            FishingCounter(round.Root.transform);

            // Everything below wakes together once its serialized fields are set, as a loaded scene does.
            var game = Obj("Fishing", active: false);

            var state = Obj("FishStateManager", game.transform);
            var fsm = state.AddComponent<PlayMakerFSM>();
            foreach (var s in new[] { "kStateShell", "kStateInitGame", "kStateGame", "kStateGameOver" })
            {
                // Each state also gets a global transition on an event of the same name, so
                // sending "kStateGame" from anywhere moves the FSM to kStateGame.
                fsm.Fsm.AddState(s);
                fsm.Fsm.AddGlobalTransition(s, s);
            }
            // Added after the FSM's states exist; like everything under the game object, it wakes
            // only when the game is activated at the end.
            state.AddComponent<FishStateManager>();

            var diarama = Obj("Diarama", game.transform);
            Add<DiaramaController>(diarama, ("m_castAROffset", Vector3.zero));
            // A 0.5-high trigger centred at y -0.25 spans y -0.5 to 0, so the water's surface sits
            // at y 0, the height the debris pieces splash at.
            Box("Water", diarama.transform, new Vector3(0, -0.25f, 0), new Vector3(5f, 0.5f, 5f), WaterLayer, true);
            // Layer 0 and solid, and 8 wide against the water's 5, so the bottom sticks out past
            // the water on every side; its top is at y -0.45, inside the water volume.
            Box("PondBottom", diarama.transform, new Vector3(0, -0.55f, 0), new Vector3(8f, 0.2f, 8f), 0, false);
            // Centred at z -3 with depth 1, the dock spans z -3.5 to -2.5, just past the water's
            // near edge at -2.5; it is solid and on the bad-cast layer.
            Box("Dock", diarama.transform, new Vector3(0, -0.1f, -3f), new Vector3(5f, 0.2f, 1f), BadCastLayer, false);

            // The cursor sits 0.6 above the water's surface at the pond's centre.
            var cursor = Obj("LureCursor", diarama.transform, new Vector3(0, 0.6f, 0));
            var lureParent = Obj("LureParent", cursor.transform);
            var bobber = Obj("Bobber", lureParent.transform);
            bobber.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            // The bobber is the only visible part; the controller moves it through its LureParent.
            Add<LureCursorController>(cursor, ("m_lureParent", lureParent.transform), ("m_lure", bobber));

            var pole = Obj("FishingPole", game.transform);
            // The cursor area is 3 by 3 on x and z with zero height, so cursor movement stays
            // flat. The hook is a prefab for the pole to make, not an object in the scene.
            Add<FishingPole>(pole, ("m_virtualCursor", Obj("VirtualCursor", pole.transform).transform), ("m_cursorWorldSize", new Vector3(3f, 0f, 3f)),
                ("m_cursorForcePower", 2f), ("m_cursorForceMax", 1f), ("HookBlueprint", HookPrefab()), ("m_manifest", manifest));

            var line = Obj("FishLine", game.transform);
            var points = new List<Transform>();
            // Six points step down from y 0.6 by 0.1, so the last (i = 5) is at y 0.1, just above
            // the surface; they go to the controller in this order.
            for (int i = 0; i < 6; i++) points.Add(Obj("LinePoint " + i, line.transform, new Vector3(0.2f, 0.6f - 0.1f * i, 0)).transform);
            Add<FishOnLureController>(line, ("m_fishLine", points));

            FishSpawners(game.transform);
            FishingHandAndScore(game.transform);
            Karl(game.transform);
            FishingHelp(game.transform);
            FishingFx(game.transform);
            Tubers(game.transform);

            var rewards = Obj("GameRewards", game.transform);
            // An in-memory definition named "Fishing", linked only to this scene's reward master.
            var definition = ScriptableObject.CreateInstance<GameDefinition>();
            definition.name = "Fishing";
            Add<GameRewardMaster>(rewards, ("_GameDefinition", definition));
            var trophy = new ItemReward();
            Set(trophy, "_Name", "Rainbow Angler");
            // The "Rainbow Angler" item is the only reward the trophy component holds.
            Add<FishingTrophy>(rewards, ("m_earnedFishReward", new[] { trophy }));

            // The text Karl's celebration animation pops up (its event calls Celebrate1 with the line).
            var celebrate = Obj("CelebrateText", game.transform, new Vector3(2.8f, 1f, 2.8f));
            var mover = Obj("CelebrateMover", celebrate.transform);
            // The celebration text is placed one unit above Karl (same x and z, y 1 against 0) and
            // moves through its mover child.
            Add<FishCelebrateText>(celebrate, ("m_mover", mover.transform), ("m_textMesh", Obj("CelebrateLine", mover.transform).AddComponent<TextMesh>()));

            // Activated last, so every component under the game wakes with its serialized fields
            // already set.
            game.SetActive(true);
        }

        /// <summary>
        /// Colliders only, with no renderer; size is the box's full extent, so half of it lies on
        /// each side of the position.
        /// </summary>
        private static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer, bool trigger)
        {
            var go = Obj(name, parent, position);
            go.layer = layer;
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        private static Material Colored(Color c) { return new Material(Shader.Find("Standard")) { color = c }; }

        private static void FishingCounter(Transform parent)
        {
            var go = Obj("FishingTimer", parent, new Vector3(-0.6f, 0.3f, 0.5f));
            var digits = Obj("Digits", go.transform).AddComponent<TextMeshPro>();
            // Sized to TIMER + 1 so the array can be indexed by the enum value; only the TIMER
            // slot is filled, and the others stay null.
            var info = new Counter.TypeInfo[(int)Counter.eType.TIMER + 1];
            info[(int)Counter.eType.TIMER] = new Counter.TypeInfo { type = Counter.eType.TIMER, text = digits };
            // Counts from 30 down to 0 and switches to the warning colour with a clock tick for
            // the last 5 seconds.
            var data = new Counter.Data { type = Counter.eType.TIMER, start = 30f, end = 0f, endSFX = "", warningLimit = 5f, warningSFX = "SE_ClockTick" };
            Add<Counter>(go, ("m_data", data), ("m_typeInfo", info), ("m_digits", digits), ("m_textColor", Color.white), ("m_textWarningColor", Color.red));
        }

        /// <summary>The hook the pole makes: a weighted lure with its line, the catcher that fish swim into, bubbles and reticles.</summary>
        private static GameObject HookPrefab()
        {
            var hook = Prefab("Hook");
            // The hook body is on HookLayer with a 0.08 sphere, while the catcher child below is
            // on its own layer, so fish can hit the catcher without touching the hook's collider.
            hook.layer = HookLayer;
            hook.AddComponent<Rigidbody>();
            hook.AddComponent<SphereCollider>().radius = 0.08f;
            hook.AddComponent<LineRenderer>().material = new Material(Shader.Find("Standard"));
            var catcher = Obj("Catcher", hook.transform);
            catcher.layer = FishCatcherLayer;
            var capsule = catcher.AddComponent<CapsuleCollider>();
            capsule.radius = 0.3f;
            // A height equal to twice the 0.3 radius makes the capsule a sphere 0.6 across.
            capsule.height = 0.6f;
            capsule.isTrigger = true;
            var bubbles = Obj("Bubbles", hook.transform).AddComponent<ParticleSystem>();
            // The bad cast's animated effect: its clip's last event removes it.
            var badCast = Prefab("BadCastFx");
            var badCastAnim = new AnimatorControllerAsset("BadCastFx");
            // The 1-second clip fires DestroyMe at 1 second, its last moment, so the effect lasts
            // exactly one playthrough.
            badCastAnim.AddState("BadCast", Clip("BadCast", 1f, Event(1f, "DestroyMe")));
            Animator(badCast, badCastAnim);
            badCast.AddComponent<DestroyFishObject>();
            Add<HookController>(hook, ("m_bubbles", bubbles), ("m_badcastBlueprint", badCast),
                ("m_greenReticle", Obj("GreenReticle", hook.transform).transform), ("m_redReticle", Obj("RedReticle", hook.transform).transform));
            return hook;
        }

        /// <summary>Two spawners on a ring of four waypoint boxes in the pond: plain fish of four colours, and rainbow fish.</summary>
        private static void FishSpawners(Transform parent)
        {
            var debris = Prefab("FishDebris");
            var splash = Prefab("DebrisSplash");
            // Each splash removes itself after half a second.
            Add<TimedDestroy>(splash, ("m_Lifetime", 0.5f));
            for (int i = 0; i < 3; i++)
            {
                var piece = Obj("Piece " + i, debris.transform);
                // Gravity is off, so the pieces move only as their components drive them; each
                // splashes at y 0, the water's surface.
                piece.AddComponent<Rigidbody>().useGravity = false;
                Add<DebrisSplasher>(piece, ("m_splashAtY", 0f));
            }
            var explode = Add<FishExplodeController>(debris, ("SplashBlueprint", splash));

            var spawners = Obj("FishSpawners", parent);
            var ring = new List<FishWaypoint>();
            // The four corners at ±1.6 on x and z lie inside the water's ±2.5 extent, and y -0.3
            // is under the surface.
            foreach (var p in new[] { new Vector3(-1.6f, -0.3f, -1.6f), new Vector3(1.6f, -0.3f, -1.6f), new Vector3(1.6f, -0.3f, 1.6f), new Vector3(-1.6f, -0.3f, 1.6f) })
            {
                var w = Obj("Waypoint", spawners.transform, p);
                // Scaling flattens each waypoint to a 1.2 by 1.2 pad.
                w.transform.localScale = new Vector3(1.2f, 0.1f, 1.2f);
                ring.Add(w.AddComponent<FishWaypoint>());
            }
            var plain = new List<GameObject>();
            // Casting 0 to 3 gives four plain fish whose bodies take FishColors red, blue, green
            // and yellow.
            for (int c = 0; c < 4; c++) plain.Add(FishPrefab((FishController.eFishColor)c, explode));
            Add<FishSpawner>(Obj("FishSpawner", spawners.transform), ("InitialFishCount", 10), ("m_wayPoints", ring), ("m_fishPool", plain));
            // Both spawners share the same waypoint ring; this one starts with 2 fish from a
            // one-prefab pool and has its RainbowSpawner flag set.
            Add<FishSpawner>(Obj("RainbowSpawner", spawners.transform), ("InitialFishCount", 2), ("m_wayPoints", ring),
                ("m_fishPool", new List<GameObject> { FishPrefab(FishController.eFishColor.kRainbow, explode) }), ("RainbowSpawner", true));
        }

        private static GameObject FishPrefab(FishController.eFishColor color, FishExplodeController explode)
        {
            // The prefab name comes from the enum value's name followed by "Fish".
            var fish = Prefab(color + "Fish");
            fish.layer = FishLayer;
            Obj("Body", fish.transform).AddComponent<MeshRenderer>().material = Colored(FishColors[(int)color]);
            var box = fish.AddComponent<BoxCollider>();
            // Longest along z, with the trigger set so the catcher's trigger can detect it.
            box.size = new Vector3(0.1f, 0.1f, 0.3f);
            box.isTrigger = true;
            var fc = Add<FishController>(fish, ("ExplodeBlueprint", explode));
            // The colour is set after Add, so FishController's fields do not include it.
            fc.FishColor = color;
            return fish;
        }

        /// <summary>The hand of caught fish above the far bank, the score line and cans beside it, and the can stack.</summary>
        private static void FishingHandAndScore(Transform parent)
        {
            var handGo = Obj("FishingHand", parent, new Vector3(0, 1f, 2.8f));
            var aps = new Transform[3];
            // Three explode points at x -0.6, 0 and 0.6 across the hand.
            for (int i = 0; i < 3; i++) aps[i] = Obj("ExplodeFishAP " + i, handGo.transform, new Vector3(-0.6f + 0.6f * i, 0.3f, 0)).transform;
            var slot = Prefab("HandSlot");
            var slotRenderer = Obj("Ring", slot.transform).AddComponent<MeshRenderer>();
            slotRenderer.material = new Material(Shader.Find("Standard"));
            Add<HandSlotController>(slot, ("m_renderer", slotRenderer));
            // The List is built from FishColors, so the hand gets its own copy of the five
            // colours.
            Add<FishingHand>(handGo, ("ExplodeFishAP", aps), ("m_multiplierColors", new List<Color>(FishColors)),
                ("m_slotOrigin", Obj("SlotOrigin", handGo.transform).transform), ("m_slotOffScreen", Obj("SlotOffScreen", handGo.transform, new Vector3(3f, 0, 2f)).transform),
                ("SlotBlueprint", slot));

            var score = Obj("FishScore", parent, new Vector3(3.2f, 1f, 0));
            var cans = new List<FishScoreCanController>();
            var piles = new List<Transform>();
            foreach (var s in new[] { "Carp", "100", "200", "300", "400", "500" })
            {
                var can = Prefab("Can" + s);
                can.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                cans.Add(Add<FishScoreCanController>(can, ("m_canHeight", 0.2f)));
                // piles.Count is read before the add, so the six piles land at x 0, 0.5, 1.0 …
                // 2.5.
                piles.Add(Obj("Pile" + s, score.transform, new Vector3(0.5f * piles.Count, -1f, -2f)).transform);
            }
            // Made inactive until its controller's fields are set, then switched back on; it still
            // waits for the game object before waking.
            var lineGo = Obj("ScoreLine", score.transform, active: false);
            var linePanel = Obj("Line", lineGo.transform);
            Add<FishScoreController>(lineGo, ("m_text", Obj("Text", linePanel.transform).AddComponent<TextMeshPro>()),
                ("m_fancyText", Obj("FancyText", linePanel.transform).AddComponent<TextMeshPro>()), ("m_parent", linePanel));
            lineGo.SetActive(true);
            // The score text is the FishScoreController just added to the line, fetched back with
            // GetComponent.
            Add<FishScoreCanManager>(score, ("m_regularCanBlueprints", cans), ("m_canPiles", piles),
                ("m_scoreOrigin", Obj("ScoreOrigin", score.transform).transform), ("m_scoreMargin", Obj("ScoreMargin", score.transform, new Vector3(0.5f, 0, 0)).transform),
                ("m_scoreText", lineGo.GetComponent<FishScoreController>()));

            var stack = Obj("CanStack", parent, new Vector3(-3.2f, 0f, 2f));
            var bases = new Transform[3];
            // Three bases 0.3 apart along x.
            for (int i = 0; i < 3; i++) bases[i] = Obj("Base " + i, stack.transform, new Vector3(0.3f * i, 0, 0)).transform;
            var blueprints = new GameObject[FishColors.Length];
            for (int i = 0; i < blueprints.Length; i++)
            {
                // One blueprint per colour, named after the enum value with the same index.
                blueprints[i] = Prefab("StackCan " + (FishController.eFishColor)i);
                blueprints[i].AddComponent<MeshRenderer>().material = Colored(FishColors[i]);
            }
            // Stack cans are 0.25 tall, against 0.2 for the score cans.
            Add<CanStacker>(stack, ("m_canBase", bases), ("m_canBlueprint", blueprints), ("m_canHeight", 0.25f));
        }

        /// <summary>Karl on the bank: an animator whose clips call back into him (idles, reaction to a reel-in, after a shot).</summary>
        private static void Karl(Transform parent)
        {
            var karl = Obj("Karl", parent, new Vector3(2.8f, 0f, 2.8f));
            var c = new AnimatorControllerAsset("Karl");
            // The looping 6-second idle calls PickNewIdle at its end.
            c.AddState("Idle", new AnimationClip("Idle", 6f, true, Event(6f, "PickNewIdle")));
            var reactions = new Dictionary<string, AnimationClip>
            {
                { "JumpUp", Clip("JumpUp", 1f, Event(1f, "DecideReaction")) },
                { "Shoot", Clip("Shoot", 0.8f, Event(0.8f, "DecideWhatToDoAfterShot")) },
            };
            foreach (var s in new[] { "startGame", "CaughtFish", "Bite", "idleA", "idleB", "idleC", "reloadGun", "JumpUp", "NoFish", "Shoot",
                "FinishCatch", "celebrateBasic", "celebrateSorta", "celebrateHappy", "celebrateWow!" })
            {
                // JumpUp and Shoot use clips whose last event calls back into Karl; the others get
                // a plain 2-second state for the idles and 1.5 seconds otherwise.
                var st = reactions.TryGetValue(s, out var clip) ? c.AddState(s, clip) : c.AddState(s, s.StartsWith("idle") ? 2f : 1.5f);
                // Only the non-idle states log through ShowKarl.
                if (!s.StartsWith("idle")) st.AddBehaviour(new ShowKarl { state = s });
                // Each state is entered from any state by a parameter of its own name and returns
                // to Idle once it finishes (exit time 1).
                c.AddTransition(null, s).When(s);
                c.AddTransition(s, "Idle", exitTime: 1f);
            }
            Animator(karl, c);
            var shot = Prefab("ShotgunBlast");
            Add<TimedDestroy>(shot, ("m_Lifetime", 0.5f));
            // The blast point sits 0.5 up and 0.3 behind Karl's origin on z.
            Add<KarlController>(karl, ("m_shotGunFxBlueprint", shot), ("m_shotGunBlastAP", Obj("ShotgunBlastAP", karl.transform, new Vector3(0, 0.5f, -0.3f)).transform));
        }

        private static void FishingHelp(Transform parent)
        {
            GameObject Help(string name, string text)
            {
                var p = Prefab(name);
                Obj("Text", p.transform).AddComponent<TextMeshPro>();
                // Each prompt starts as soon as it wakes and stops on a timer after 3 seconds.
                Add<GameDisplay>(p, ("m_startOnAwake", true), ("m_stopAction", GameDisplay.eAction.TIMER), ("m_stopTime", 3f), ("m_text", text));
                return p;
            }
            var help = Obj("FishingHelp", parent);
            // The three prompts are prefabs; the help point 0.4 up is passed with them.
            Add<FishingHelpController>(help, ("m_helpMoveLureBP", Help("HelpMoveLure", "Push the stick to steer your lure")),
                ("m_helpCastBP", Help("HelpCast", "Pull the trigger to cast")), ("m_helpReelInBP", Help("HelpReelIn", "Pull the trigger to reel in")),
                ("m_helpAP", Obj("HelpAP", help.transform, new Vector3(0, 0.4f, 0)).transform));
        }

        private static void FishingFx(Transform parent)
        {
            var list = new List<GameObject>();
            foreach (var n in new[] { "FishFireworks", "SplashFx", "SplashHugeFx", "SplashManyFx", "rejectFishFx" })
            {
                var fx = Prefab(n);
                fx.AddComponent<ParticleSystem>();
                // Each effect removes itself after one second; the manager gets them in this
                // order.
                Add<TimedDestroy>(fx, ("m_Lifetime", 1f));
                list.Add(fx);
            }
            Add<FishingFxManager>(Obj("FishingFx", parent, new Vector3(0, 0.5f, 4f)), ("m_fxList", list));
        }

        /// <summary>Tubers float across the middle of the pond; one caught by the hook in the water splashes and adds bonus time.</summary>
        private static void Tubers(Transform parent)
        {
            var tube = Prefab("Tuber");
            var box = tube.AddComponent<BoxCollider>();
            // A 0.6 by 1 by 0.6 trigger, so the hook can be detected passing through the tuber.
            box.size = new Vector3(0.6f, 1f, 0.6f);
            box.isTrigger = true;
            var c = new AnimatorControllerAsset("Tuber");
            c.AddState("Floating", 1f, true);
            // The 1.5-second caught clip splashes at 0.5 seconds and cleans up at its end.
            c.AddState("Caught", Clip("TuberCaught", 1.5f, Event(0.5f, "DoSplash"), Event(1.5f, "CleanupAfterTuberCaught")));
            c.AddTransition(null, "Caught").When("Caught");
            Animator(tube, c);
            GameObject Npc(string name)
            {
                var npc = Prefab(name);
                var nc = new AnimatorControllerAsset(name);
                nc.AddState("Float", 1f, true);
                nc.AddState("Caught", 1f, true);
                // Each rider's controller goes from Float to Caught on its own "caught" parameter.
                nc.AddTransition(null, "Caught").When("caught");
                Animator(npc, nc);
                return npc;
            }
            var particles = Obj("Wake", tube.transform);
            particles.AddComponent<ParticleSystem>();
            var spinner = Obj("Tube", tube.transform).AddComponent<Spin360>();
            Add<TubeController>(tube, ("NPCMaleBlueprint", Npc("TuberMan")), ("NPCFemaleBlueprint", Npc("TuberWoman")), ("NPC_AP", Obj("NPC_AP", tube.transform).transform),
                ("ParticlePosition", particles.transform), ("Spinner", spinner), ("RewardText", Obj("Reward", tube.transform).AddComponent<TextMeshPro>()));

            var tubes = Obj("Tubers", parent);
            var strand = new TubePathGenerator[6];
            for (int i = 0; i < strand.Length; i++)
                strand[i] = new TubePathGenerator { WayPoint = Obj("Strand " + i, tubes.transform, new Vector3(-2.5f + i, 0f, 0f)).transform, MaxExtent = 0.2f };
            // Each tuber takes between 8 and 10 seconds to travel.
            Add<TubeManager>(tubes, ("TuberBlueprint", tube), ("MinTravelTime", 8f), ("MaxTravelTime", 10f), ("Strand", strand));
        }
    }
}
