// The Marbles scene: the round, the game object (Game_Marbles, the player manager, coin and spinner managers, the
// time limit, a network view), two player rigs (controller, marble movement, camera basis, start and end screen
// FSMs, HUD layers, camera; player two's only for two players), the board following player one's marble, spawn sets,
// and a straight track with coins, a checkpoint, a boost pad, a spinner, a sliding platform that carries a marble, a
// pendulum, two pistons and a wave platform, a death plane under it and the finish line with its fireworks (sparks
// and a confetti burst); beside it a cheering gate, a windmill, a turning sign, a flag, a ramp module, the race
// clock's score card and a practice marble on the older controller.
// MarblesNetworked is the same scene on a server peer, started by the lobby's RunGame call; each machine plays its own
// glasses.
using CustomLorvavioScript;
using NetworkingShim;
using TiltFive;
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        public static readonly string[] MarblesSounds = { };

        [Scene("Marbles")]
        public static void Marbles()
        {
            Network.SetPeerType(NetworkPeerType.Disconnected);
            MarblesScene(false);
        }

        /// <summary>The server's scene: once the scene is up the lobby starts the server and hands Game_Marbles its config
        /// and view id.</summary>
        [Scene("MarblesNetworked")]
        public static void MarblesNetworked()
        {
            var game = MarblesScene(true);
            System.Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> run = null;
            run = (scene, mode) =>
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= run;
                Network.SetPeerType(NetworkPeerType.Server);
                game.RunGame(new object[] { SimpleJSON.JSON.Parse("{\"players\":2}"), Network.AllocateViewID() });
            };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += run;
        }

        private static Game_Marbles MarblesScene(bool networked)
        {
            // The race reports no player's score (its end screens show who finished), so its end panel names no winner.
            var round = Round.Add("Marbles", 90f, 2, false, MarblesSounds);

            var ejectedCoin = MarbleCoin(Prefab("EjectedCoin"), 0);
            ejectedCoin.GetComponent<Rigidbody>().isKinematic = false;
            ejectedCoin.GetComponent<Rigidbody>().useGravity = false;
            var marble = Prefab("Marble");
            marble.AddComponent<SphereCollider>().radius = 0.5f;
            marble.AddComponent<Rigidbody>();
            marble.AddComponent<PlayerIndexer>();
            marble.AddComponent<NetworkView>().enabled = false;
            marble.AddComponent<GroundTracking>();
            marble.AddComponent<PlatformFollow>();
            marble.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            marble.AddComponent<SetMeshTexture>();
            marble.AddComponent<AudioSource>().playOnAwake = false;
            Add<CoinPouch>(marble, ("m_CoinPrefab", ejectedCoin), ("m_EjectVelocityMin", 4f), ("m_EjectVelocityMax", 20f),
                ("m_EjectPercentage", 50f), ("m_CoinPenaltySound", new AudioClip("CoinsLost", 0.5f)));

            var game = Obj("Game");
            game.AddComponent<NetworkView>().enabled = false;
            var players = new GameObject[2];
            var spawnRoot = Obj("Players");
            var sets = new[] { Obj("SpawnSet 1"), Obj("SpawnSet 2") };
            // Player one starts on the left lane, alone or beside player two.
            for (int s = 0; s < sets.Length; s++)
                for (int i = 0; i <= s; i++)
                    Add<global::SpawnPoint>(Obj("Spawn " + (i + 1), sets[s].transform, new Vector3(i * 2 - 1, 1, 0)), ("m_PlayerIndex", i));
            for (int p = 0; p < players.Length; p++) players[p] = MarbleRig(p, marble);
            // Player two's rig is there only when the lobby chose two players (MultiglassesInit turns it on).
            round.Root.GetComponentInChildren<MultiglassesInit>().PlayerTwoObjects.Add(players[1]);
            // The board follows player one's marble once it spawns.
            round.TiltFive.playerOneSettings.gameboardSettings.currentGameBoard.gameObject.AddComponent<boardfollow>();

            Add<CoinManager>(game, ("m_FxCoinCapturePrefab", MarbleFx("CoinCapture", "CoinPickup")));
            game.AddComponent<SpinnerManager>();
            Add<PlayerManager_Marbles>(game, ("m_players", players), ("m_SpawnRoot", spawnRoot.transform), ("m_SpawnSets", sets),
                ("m_PlayerColors", new[] { Color.red, Color.blue }), ("m_PlayerTextures", new[] { new Texture2D(2, 2) { name = "Red" }, new Texture2D(2, 2) { name = "Blue" } }));
            Add<GameLifetime>(game, ("m_TotalGameTime", 90f));
            var marbles = Add<Game_Marbles>(game, ("instructions", round.Instructions));
            game.AddComponent<Game_TIFSM>();
            if (networked) game.AddComponent<NetworkMessages>();
            Obj("GUIPanels").AddComponent<GUIPanels>().m_Panels = new GameObject[0];

            var ground = Obj("Track", null, new Vector3(0, -0.5f, 33));
            ground.tag = "Ground";
            ground.AddComponent<BoxCollider>().size = new Vector3(6, 1, 72);
            for (int i = 0; i < 3; i++)
            {
                MarbleCoin(Obj("Coin", null, new Vector3(-1, 0.6f, 3 + 3 * i)), i);
                MarbleCoin(Obj("Coin", null, new Vector3(1, 0.6f, 3 + 3 * i)), 3 + i);
            }
            var checkpoint = Obj("Checkpoint", null, new Vector3(0, 1, 12));
            var cpBox = checkpoint.AddComponent<BoxCollider>();
            cpBox.size = new Vector3(6, 2, 1);
            cpBox.isTrigger = true;
            Add<Checkpoint>(checkpoint, ("m_SpawnPoint", Obj("Checkpoint Spawn", checkpoint.transform).AddComponent<global::SpawnPoint>()));
            var boost = Obj("BoostPad", null, new Vector3(-1, 0.5f, 16));
            var boostBox = boost.AddComponent<BoxCollider>();
            boostBox.size = new Vector3(1.5f, 1, 2);
            boostBox.isTrigger = true;
            Add<BoostPad>(boost, ("m_ForceMagnitude", 5f), ("m_FxBoostPrefab", MarbleFx("BoostFx", "Boost")));
            var platform = Obj("Platform", null, new Vector3(-5, 0, 30));
            platform.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
            platform.AddComponent<Rigidbody>().isKinematic = true;
            Add<Oscillate>(platform, ("m_Axis", Vector3.right), ("m_Amplitude", 1.5f), ("m_Frequency", 0.5f));
            platform.AddComponent<MovingPlatform>();
            // Beside the track: a swinging pendulum and a piston, and on the left lane a spinner that dings.
            var pendulum = Obj("Pendulum", null, new Vector3(-6, 3, 40));
            var bob = Obj("PendulumArm", pendulum.transform);
            bob.AddComponent<BoxCollider>().size = new Vector3(0.3f, 3, 0.3f);
            bob.AddComponent<Rigidbody>().isKinematic = true;
            Add<Pendulum>(pendulum, ("m_Pendulum", bob.GetComponent<Rigidbody>()));
            var piston = Obj("Piston", null, new Vector3(-6, 0, 45));
            var head = Obj("PistonHead", piston.transform);
            head.AddComponent<BoxCollider>().size = Vector3.one;
            head.AddComponent<Rigidbody>().isKinematic = true;
            Add<PistonLerp>(piston, ("m_PistonObject", head.GetComponent<Rigidbody>()));
            // Further along, a piston sliding back and forth on a sine, and a wave platform of box sections.
            var sinePiston = Obj("PistonSine", null, new Vector3(-6, 0, 55));
            var sineHead = Obj("PistonSineHead", sinePiston.transform);
            sineHead.AddComponent<BoxCollider>().size = Vector3.one;
            sineHead.AddComponent<Rigidbody>().isKinematic = true;
            Add<PistonSine>(sinePiston, ("m_PistonObject", sineHead), ("m_OffsetHigh", new Vector3(-1.5f, 0, 0)), ("m_Period", 2f));
            var section = Prefab("WaveSection");
            section.AddComponent<BoxCollider>().size = Vector3.one;
            Add<Wave>(Obj("Wave", null, new Vector3(-16, 0, 35)), ("SectionPrefab", section), ("Frequency", 2f), ("Amplitude", 0.5f),
                ("Length", 4f), ("Divisions", 4));
            var spinner = Obj("Spinner", null, new Vector3(-1, 0.5f, 50));
            var spinBox = spinner.AddComponent<BoxCollider>();
            spinBox.size = new Vector3(1.5f, 1, 0.5f);
            spinBox.isTrigger = true;
            Add<Spinner>(spinner, ("m_FxSpinPrefab", MarbleFx("SpinFx", "SpinnerDing")), ("m_SpinPanel", Obj("Spin Panel", spinner.transform).transform));
            spinner.AddComponent<NetworkView>().enabled = false;
            Add<SpinnerSync>(spinner, ("localId", 0));
            var death = Obj("DeathPlane", null, new Vector3(0, -6, 33));
            death.AddComponent<BoxCollider>().size = new Vector3(60, 1, 80);
            death.AddComponent<DeathPlane>();
            var finish = Obj("FinishLine", null, new Vector3(0, 1, 60));
            var finishBox = finish.AddComponent<BoxCollider>();
            finishBox.size = new Vector3(6, 2, 1);
            finishBox.isTrigger = true;
            // The fireworks: a spawner that throws sparks (they drift up, darken and flatten) for a second and a half.
            var spark = Prefab("Spark");
            spark.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { color = Color.yellow };
            Add<FlyAway>(spark, ("m_vVelocity", new Vector3(0, 2, 0)), ("m_vRotation", new Vector3(0, 180, 0)));
            Add<EmitterDestroy>(spark, ("m_Timer", 1f));
            var fireworks = Prefab("Fireworks");
            fireworks.AddComponent<AudioSource>().clip = new AudioClip("Fireworks", 0.5f);
            Add<FxSpawner>(fireworks, ("m_Duration", 1.5f), ("m_Interval", 0.5f), ("m_FxPrefabs", new[] { spark }), ("m_BoxExtents", new Vector3(2, 1, 2)));
            // And a quarter second in, a burst of confetti: each piece takes a colour from its list and flies off.
            var piece = Prefab("ConfettiPiece");
            piece.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            Add<Confetti>(piece, ("m_ColorList", new[] { Color.red, Color.green, Color.blue, Color.magenta }));
            piece.AddComponent<FlyAway>().enabled = false;
            Add<ParticleFX>(fireworks, ("m_ParticlePrefab", piece), ("m_ParticleCount", 6), ("m_Delay", 0.25f));
            Add<FinishLine>(finish, ("m_FxPrefab", fireworks), ("fireworksPosition", Obj("Fireworks Spot", finish.transform, new Vector3(0, 2, 0)).transform));

            // Track dressing: a cheering gate whose effects go under the dynamic entities root, a windmill turning at a
            // set rate, a sign turned from the clock, a flag whose animation starts with the race, and a ramp module.
            Obj("DynamicEntities").tag = "DynamicEntities";
            var cheer = Prefab("Cheer");
            cheer.AddComponent<AudioSource>().clip = new AudioClip("Cheer", 0.5f);
            Add<EmitterDestroy>(cheer, ("m_Timer", 1f));
            var gate = Obj("CheerGate", null, new Vector3(0, 1, 25));
            var gateBox = gate.AddComponent<BoxCollider>();
            gateBox.size = new Vector3(6, 2, 1);
            gateBox.isTrigger = true;
            Add<FxTrigger>(gate, ("m_FxPrefabs", new[] { cheer }));
            Add<Spin360>(Obj("Windmill", null, new Vector3(5, 2, 20)), ("speed", 45f));
            Add<RotateByTime>(Obj("Sign", null, new Vector3(5, 2, 30)), ("transformRotation", new Vector3(0, 30, 0)));
            var flag = Obj("Flag", null, new Vector3(4, 2, 60));
            var wave = flag.AddComponent<Animation>();
            wave.playAutomatically = false;
            wave.clip = new AnimationClip("FlagWave", 2f, true);
            flag.AddComponent<AnimationSync>();
            var rampMesh = new Mesh { name = "Ramp", vertices = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(0, 1, 4), new Vector3(2, 1, 4) } };
            rampMesh.RecalculateBounds();
            var ramp = Obj("Ramp", null, new Vector3(8, 0, 40), active: false);
            ramp.AddComponent<MeshFilter>();
            ramp.AddComponent<MeshRenderer>();
            ramp.AddComponent<MeshCollider>();
            Add<LevelModule>(ramp, ("m_Dimensions", new Vector2(2, 4)), ("m_Angle", -14f), ("m_Mesh", rampMesh));
            ramp.SetActive(true);

            // A race clock that runs from the start to the first finish, and the score card that shows its final time.
            var card = Obj("ScoreCard", null, new Vector3(0, 3, 62));
            Add<Uno.Clock>(Obj("RaceClock", card.transform), ("timerText", Obj("RaceClock Time", card.transform).AddComponent<TMPro.TextMeshPro>()));
            var finalTime = Obj("FinalTime", card.transform, active: false);
            Add<ScoreCardClock>(card, ("clockText", finalTime.AddComponent<TMPro.TextMeshPro>()), ("clockObject", finalTime));

            // The older single-marble controller on a practice marble beside the track: it rolls with player two's stick.
            var pad = Obj("PracticePad", null, new Vector3(10, -0.5f, 0));
            pad.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
            var practice = Obj("PracticeMarble", null, new Vector3(10, 0.5f, 0));
            practice.AddComponent<SphereCollider>().radius = 0.5f;
            practice.AddComponent<Rigidbody>();
            Add<MarbleMovement2>(practice, ("m_TopSpeed", 2f), ("m_ForceMagnitude", 20f), ("m_ForceCurve", AnimationCurve.Linear(0, 1, 1, 0)), ("m_AvatarObject", practice));
            return marbles;
        }

        /// <summary>A coin: solid, spinning and bobbing; the ejected-coin prefab is one too.</summary>
        private static GameObject MarbleCoin(GameObject coin, int id)
        {
            coin.AddComponent<SphereCollider>().radius = 0.3f;
            coin.AddComponent<Rigidbody>().isKinematic = true;
            coin.AddComponent<NetworkView>().enabled = false;
            Add<global::Coin>(coin, ("localId", id));
            Add<Rotator>(coin, ("m_DegreesPerSecond", new Vector3(0, 180, 0)));
            Add<Oscillate>(coin, ("m_Axis", Vector3.up), ("m_Amplitude", 0.1f), ("m_Frequency", 1f));
            return coin;
        }

        /// <summary>An effect prefab whose sound plays when it appears, then removes itself.</summary>
        private static GameObject MarbleFx(string name, string sound)
        {
            var fx = Prefab(name);
            fx.AddComponent<AudioSource>().clip = new AudioClip(sound, 0.5f);
            Add<DestroyAfter>(fx, ("m_Delay", 1f));
            return fx;
        }

        /// <summary>A player model: controller, movement, camera basis, the start and end screen FSMs, the coin HUD and counter,
        /// its HUD layers and follow camera, and the object that mirrors the avatar.</summary>
        private static GameObject MarbleRig(int index, GameObject marble)
        {
            string prefix = "P" + (index + 1);
            var go = Obj("Player " + (index + 1));
            go.tag = "Player" + (index + 1);
            go.AddComponent<PlayerIndexer>();
            go.AddComponent<NetworkView>().enabled = false;
            var camGo = Obj(prefix + " Camera", go.transform);
            var cam = camGo.AddComponent<Camera>();
            Add<PlayerCamera>(camGo, ("m_DefaultCamera", cam), ("m_Offset", new Vector3(0, 3, -4)));

            var hudGo = Obj(prefix + " HUD", go.transform);
            var start = Obj("StartScreen", hudGo.transform, active: false);
            MarbleText(prefix + " Start", start.transform).text = "Roll to the finish! Any key to start";
            var score = Obj("ScoreScreen", hudGo.transform, active: false);
            var coins = MarbleText(prefix + " Coins", score.transform);
            // The race HUD's coin counter: it fades in a few seconds after the layer shows, then follows the count.
            var counter = Obj(prefix + " CoinCounter", score.transform).AddComponent<TMPro.TextMeshProUGUI>();
            Add<MarblesCoinhandler>(counter.gameObject, ("textContainer", counter), ("imageCoin", Obj(prefix + " CoinIcon", counter.transform).AddComponent<UnityEngine.UI.Image>()),
                ("waitingTime", 3f), ("timeShowUI", 1f));
            var end = Obj("EndScreen", hudGo.transform, active: false);
            var title = MarbleText(prefix + " Results", end.transform);
            title.text = "Results";
            var hud = Add<HUDLayers>(hudGo, ("m_HUDLayers", new[] { start, score, end }), ("m_DefaultEnable", "StartScreen"),
                ("m_HudCamera", Obj(prefix + " HUD Camera", hudGo.transform).AddComponent<Camera>()));

            var mirror = Obj(prefix + " Marker").AddComponent<MirrorTransformPos>();
            Add<PlayerController>(go, ("m_AvatarPrefab", marble), ("m_FxAvatarDeathPrefab", MarbleFx("MarbleBurst", "MarbleBurst")), ("mirrorTransformPos", mirror));
            Add<MarbleMovement>(go, ("playerIndex", (PlayerIndex)(index + 1)), ("m_TopSpeed", 6f), ("m_ForceMagnitude", 20f),
                ("m_ForceCurve", AnimationCurve.Linear(0, 1, 1, 0)));
            go.AddComponent<CameraBasis>();
            Add<StartGame_TIFSM>(go, ("m_HudLayers", hud), ("m_StartScreen", start), ("m_ScoreScreen", score));
            Add<EndGame_TIFSM>(go, ("m_HudLayers", hud), ("m_EndScreen", end), ("m_Text", title), ("m_NameColumnText", MarbleText(prefix + " Name", end.transform)),
                ("m_PointsColumnText", MarbleText(prefix + " Coins Total", end.transform)), ("m_TimeColumnText", MarbleText(prefix + " Time", end.transform)));
            Add<HUDScoreUpdate>(go, ("text3d", coins));
            return go;
        }

        private static TextMeshDropshadow MarbleText(string name, Transform parent)
        {
            var go = Obj(name, parent);
            var text = go.AddComponent<TextMesh>();
            var shadow = Obj(name + " Shadow", go.transform).AddComponent<TextMesh>();
            return Add<TextMeshDropshadow>(go, ("m_Text", text), ("m_DropShadow", shadow));
        }
    }
}
