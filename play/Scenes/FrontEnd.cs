// The Tilt Five front end: the intro, the MainMenu game wheel (CircularMenu with the game info, cartridge
// and audio displayers) with the player lobby (MultiglassesLobby) and the scene changer, and the
// IntermediateScene that shows the chosen cartridge and loads its game.
using System.Collections.Generic;
using CustomLorvavioScript;
using DarkTonic.MasterAudio;
using DG.Tweening;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The wheel's options: option 0 quits; then one per game scene, with its lobby settings.</summary>
        public static readonly (string title, string scene, bool multiplayer, uint maxPlayers, string description)[] WheelGames =
        {
            ("Exit", "", false, 1, "Leave the game collection"),
            ("Copter Capture", "CopterCapture", true, 2, "Fly the copter and drop bombs on the zombies"),
            ("Tumbly Towers", "TargetShooting", true, 2, "Shoot the blocks off the towers"),
            ("Golf", "Golf", false, 1, "Swing the wand and sink the ball"),
            ("Chopper", "Chopper", false, 1, "Rescue the prisoners with your chopper"),
            ("The Drop", "TheDrop", true, 2, "Launch and steer the parachutists onto the targets"),
            ("ZyBorg Intruders", "ActionShooter", true, 2, "Fight off the waves of cyborgs"),
            ("Private Eye", "PrivateEye", true, 2, "Photograph the suspects"),
            ("Space Fling", "SpaceFling", false, 1, "Sling between the planets"),
            ("Snow", "Snow", false, 1, "Ski, jump and do tricks"),
            ("Stack Attack", "StackAttack", false, 1, "Stack the pieces as high as you can"),
            ("Fishing", "Fishing", false, 1, "Cast, reel and land the fish"),
            ("SmorgasBall", "Pong", false, 1, "Pinball meets pong"),
            ("Marbles", "Marbles", true, 2, "Race your marble to the finish"),
        };

        /// <summary>
        /// Gives each front-end scene root the same two children: a scene core tagged with the
        /// scene's name, and a full-screen fade image. Intro and MainMenu both call it first thing.
        /// </summary>
        private static void FrontEndCore(string name, Transform parent)
        {
            // The name passed in becomes the core's m_gameName, so Intro and MainMenu are told
            // apart by the string their builder passes.
            Add<SceneCore>(Obj("SceneCore", parent), ("m_gameName", name));
            var fade = Obj("Fade", parent);
            var image = fade.AddComponent<Image>();
            image.color = Color.black;
            // The fade image starts opaque black, matching fadedOutColor. The faded-in colour is
            // the same black with zero alpha, so a fade only changes alpha, over 0.5 seconds.
            Add<FadeManager>(fade, ("blockingImage", image), ("fadedOutColor", Color.black), ("fadedInColor", new Color(0, 0, 0, 0)), ("fadeTimer", 0.5f));
        }

        [Scene("Intro")]
        public static void Intro()
        {
            var root = Obj("Intro");
            FrontEndCore("Intro", root.transform);
            Obj("Logo", root.transform).AddComponent<TextMeshPro>().text = "Tilt Five presents";
            // The intro manager is given a display time of 3 seconds; it is the only behaviour
            // besides the core and the fade.
            Add<IntroManager>(Obj("IntroManager", root.transform), ("displayTimeInSeconds", 3f));
        }

        [Scene("MainMenu")]
        public static void MainMenu()
        {
            var root = Obj("MainMenu");
            FrontEndCore("MainMenu", root.transform);
            // Builds one input manager for each of players 1 and 2, both reading the right-hand
            // controller. The loop index is cast straight to PlayerIndex, so p's values must line
            // up with that enum.
            for (int p = 1; p <= 2; p++)
                Add<Uno.InputManager>(Obj("InputManager " + p, root.transform), ("PlayerIndex", (PlayerIndex)p), ("ControllerIndex", ControllerIndex.Right));
            // The EventSystem and StandaloneInputModule let the lobby's UI buttons receive clicks;
            // without them their onClick listeners would never fire.
            var events = Obj("EventSystem", root.transform);
            events.AddComponent<EventSystem>();
            events.AddComponent<StandaloneInputModule>();
            Obj("SceneChanger", root.transform).AddComponent<SceneChanger>();

            // Builds one menu option per WheelGames entry, in the same order, so option index i
            // always matches WheelGames[i]. Index 0 is the Exit entry with an empty scene.
            var options = new CircularMenuOption[WheelGames.Length];
            for (int i = 0; i < options.Length; i++)
            {
                var g = WheelGames[i];
                options[i] = new CircularMenuOption
                {
                    sprite = Sprite.Create(new Texture2D(64, 64) { name = g.title }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)),
                    title = g.title, description = g.description, scene = g.scene, multiplayer = g.multiplayer, maxPlayerCount = g.maxPlayers,
                    material = new Material(Shader.Find("Standard")) { name = "Cartridge " + g.title },
                    audio = "MainMenu_VO_" + g.title.Replace(" ", ""),
                };
                // Registers the option's voice-over group with a 1.5 second value before the menu
                // can ask for it. The group name drops the spaces from the title: "Copter Capture"
                // becomes "MainMenu_VO_CopterCapture".
                MasterAudio.RegisterGroup(options[i].audio, 1.5f);
            }

            var info = Obj("GameInfo", root.transform);
            var title = Obj("Title", info.transform).AddComponent<TextMeshPro>();
            var description = Obj("Description", info.transform).AddComponent<TextMeshPro>();
            var infoDisplayer = Add<GameInfoDisplayer>(info, ("titleComponent", title), ("descriptionComponent", description));
            var cartridge = Obj("Cartridge", root.transform);
            // The cartridge displayer gets the MeshRenderer it draws through, added to the same
            // object.
            var cartridgeDisplayer = Add<CartridgeDisplayer>(cartridge, ("myRenderer", cartridge.AddComponent<MeshRenderer>()));
            var audio = Obj("WheelAudio", root.transform).AddComponent<PlayAudioFamily>();

            var rotator = Obj("WheelRotator", root.transform);
            var wheelMaterial = new Material(Shader.Find("Standard")) { name = "Wheel" };
            var rotatorRenderer = rotator.AddComponent<MeshRenderer>();
            // The rotator's renderer holds two materials: the rim first and the wheel second. Only
            // the second, wheelMaterial, is handed to the menu as its targetMaterial.
            rotatorRenderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "WheelRim" }, wheelMaterial };
            var wheel = Obj("Wheel", rotator.transform);
            // One icon prefab with a SpriteRenderer is handed to the menu as wheelIconPrefab,
            // separate from the per-option sprites.
            var icon = Prefab("WheelIcon");
            Add<WheelIcon>(icon, ("spriteRenderer", icon.AddComponent<SpriteRenderer>()));

            // The lobby must exist before the menu is built, because the menu takes it as
            // multiglassesLobby.
            var lobby = BuildLobby(root.transform);

            // One wheel segment per WheelGames entry. The segment width is 1/14 − 0.045 ≈ 0.026
            // for the 14 entries, so adding or removing a game changes both values. defaultOption
            // 1 starts the wheel on the first real game rather than Exit.
            Add<CircularMenu>(Obj("CircularMenu", root.transform), ("maxSegments", WheelGames.Length), ("radiosWidthApproximation", 1f / WheelGames.Length - 0.045f),
                ("selectables", options), ("defaultOption", 1), ("menuRotatorTransform", rotator.transform), ("menuRotatorRender", rotatorRenderer),
                ("targetMaterial", wheelMaterial), ("rotateMode", RotateMode.Fast), ("rotateSpeed", 0.3f), ("rotationAxis", new Vector3(0, 0, 1)),
                ("inputDeathZone", 0.5f), ("gameDisplayer", infoDisplayer), ("cartridgeDisplayer", cartridgeDisplayer), ("audioPlayer", audio),
                ("wheelIconPrefab", icon), ("wheelTransform", wheel.transform), ("wheelCenter", Vector3.zero), ("radio", 0.4f), ("multiglassesLobby", lobby));
        }

        /// <summary>The player-count dialog and the waiting dialog, their buttons wired as the scene's UnityEvents are.</summary>
        private static MultiglassesLobby BuildLobby(Transform parent)
        {
            // The lobby root is built inactive, so neither dialog shows until something switches
            // it on.
            var go = Obj("Lobby", parent, active: false);
            var selection = Obj("SelectionDialog", go.transform);
            var waiting = Obj("WaitingDialog", go.transform);
            // Local helper: a button object at height y under the given dialog, with a TextMeshPro
            // label child. It returns the Button component so listeners can be attached.
            Button MakeButton(string name, Transform p, float y, string label)
            {
                var b = Obj(name, p, new Vector3(0, y, 0));
                Obj("Label", b.transform).AddComponent<TextMeshProUGUI>().text = label;
                return b.AddComponent<Button>();
            }
            // The four player-count buttons step down by 0.1 from y 0.3 to 0. Cancel sits at −0.1
            // in the selection dialog, and Back at the same height in the waiting dialog.
            var single = MakeButton("SingleplayerButton", selection.transform, 0.3f, "1 Player");
            var two = MakeButton("TwoPlayerButton", selection.transform, 0.2f, "2 Players");
            var three = MakeButton("ThreePlayerButton", selection.transform, 0.1f, "3 Players");
            var four = MakeButton("FourPlayerButton", selection.transform, 0f, "4 Players");
            var cancel = MakeButton("CancelButton", selection.transform, -0.1f, "Cancel");
            var back = MakeButton("BackButton", waiting.transform, -0.1f, "Back");
            var message = Obj("WaitMessage", waiting.transform).AddComponent<TextMeshProUGUI>();
            var lobby = Add<MultiglassesLobby>(go, ("SelectionDialog", selection), ("WaitingDialog", waiting), ("SingleplayerButton", single),
                ("TwoPlayerButton", two), ("ThreePlayerButton", three), ("FourPlayerButton", four), ("CancelButton", cancel), ("BackButton", back),
                ("WaitMessageText", message));
            // Listeners are attached after the lobby component exists, because they call its
            // methods. Single player has its own handler; counts 2 to 4 go through
            // OnSelectMultiplayer with that number.
            single.onClick.AddListener(lobby.OnSelectSingleplayer);
            two.onClick.AddListener(() => lobby.OnSelectMultiplayer(2));
            three.onClick.AddListener(() => lobby.OnSelectMultiplayer(3));
            four.onClick.AddListener(() => lobby.OnSelectMultiplayer(4));
            cancel.onClick.AddListener(lobby.OnCancel);
            back.onClick.AddListener(lobby.OnBack);
            return lobby;
        }

        /// <summary>Layers of the players' name tags: a player's own tag is hidden from their glasses.</summary>
        public const int PlayerOneTagLayer = 30, PlayerTwoTagLayer = 31;

        /// <summary>The multi-glasses parts every game scene's round holds: the connection monitor that drives the
        /// pause panel's reconnect screen and the two-player result on the end panel (its text turned to the
        /// view); the board and the per-player set-up (culling masks, the shared board, each player's name tag
        /// on their head facing the other player, player two's head marker); the board sides the rotator turns
        /// the panels to and the hinge turns the score and timer to; a wand arc with a photo on it; the board
        /// configuration with its button-1 calibration.</summary>
        public static void AddMultiglasses(RoundParts round, bool scoredResult)
        {
            var go = Obj("Multiglasses", round.Root.transform);
            var t5 = round.TiltFive;
            // The monitor gets the round's manager under the field name "TiltFiveManager2".
            Add<MultiglassesMonitor>(go, ("TiltFiveManager2", t5));
            // The result names the winner by the players' scores, so only a game that reports them has it.
            if (scoredResult)
            {
                var result = Obj("GameResult", round.EndPanel.transform).AddComponent<TextMeshProUGUI>();
                Add<GameResultMessage>(go, ("messageText", result));
                Add<LookAtTransform>(result.gameObject, ("objective", round.Camera.transform), ("offset", new Vector3(0, 180, 0)));
            }

            // Registers layers 30 and 31 under these names before any object is placed on them.
            LayerMask.Define("PlayerOneTag", PlayerOneTagLayer);
            LayerMask.Define("PlayerTwoTag", PlayerTwoTagLayer);
            // The new board becomes player one's current gameboard in the manager's settings. Only
            // playerOneSettings is assigned here.
            var board = t5.playerOneSettings.gameboardSettings.currentGameBoard = Obj("GameBoard", round.Root.transform).AddComponent<GameBoard>();
            var tags = new GameObject[2];
            // Per player: an init object and a name tag on that player's own layer. The init's
            // MultiplayerMask clears only that layer bit: for player 1, ~(1 << 30) keeps every
            // layer except 30. DefaultMask −1 keeps all layers.
            for (int p = 1; p <= 2; p++)
            {
                var init = Obj("PlayerInit " + p, go.transform);
                var tag = tags[p - 1] = Obj("Nametag" + p, go.transform);
                tag.layer = p == 1 ? PlayerOneTagLayer : PlayerTwoTagLayer;
                Add<PlayerInit>(init, ("PlayerIndex", (PlayerIndex)p), ("TiltFiveManager", t5),
                    ("DefaultMask", (LayerMask)(-1)), ("MultiplayerMask", (LayerMask)~(1 << tag.layer)), ("PlayerObjects", new List<GameObject> { tag }));
                // The tag follows the player's head, raised 0.15 above it.
                Add<T5HeadFollower>(tag, ("targetPlayer", (PlayerIndex)p), ("localPositionOffset", new Vector3(0, 0.15f, 0)));
                var number = Obj("Nametag" + p + "Number", tag.transform).AddComponent<TextMeshProUGUI>();
                Add<MultiplayerNametag>(tag, ("playerNumber", number), ("associatedPlayer", (PlayerIndex)p));
            }
            var head2 = Obj("Player2Head", go.transform);
            head2.AddComponent<Player2HeadPose>();
            // This init's multiplayer mask drops layer 31, player two's tag layer. Player two's
            // head marker is its only listed object.
            Add<MultiglassesInit>(go, ("TiltFiveManager", t5), ("DefaultMask", (LayerMask)(-1)), ("MultiplayerMask", (LayerMask)~(1 << PlayerTwoTagLayer)),
                ("PlayerTwoObjects", new List<GameObject> { head2 }));

            // The board's sides, each turned so the board's front faces a player sitting there (south first).
            var sidesGo = Obj("BoardSides", go.transform);
            var sides = new Transform[4];
            (string name, Vector3 position, float yaw)[] sideSpecs =
                { ("South", new Vector3(0, 0, -0.6f), 0), ("East", new Vector3(0.6f, 0, 0), 270), ("North", new Vector3(0, 0, 0.6f), 180), ("West", new Vector3(-0.6f, 0, 0), 90) };
            // Each side sits 0.6 from the centre, with yaw 0, 270, 180 and 90 for south, east,
            // north and west. The order of sides is the order handed to the rotator and the hinge,
            // and sides[0] (south) is the hinge's starting position.
            for (int i = 0; i < sides.Length; i++)
            {
                sides[i] = Obj(sideSpecs[i].name, sidesGo.transform, sideSpecs[i].position).transform;
                sides[i].localRotation = Quaternion.Euler(0, sideSpecs[i].yaw, 0);
            }
            // The rotator turns the parents of the end and pause panels, not the panels
            // themselves, and it follows player one.
            Add<BoardRotator>(sidesGo, ("toRotateTransform", new[] { round.EndPanel.transform.parent, round.PausePanel.transform.parent }),
                ("instructions", round.Instructions.transform), ("_positions", sides), ("rotateBoard", true), ("targetPlayer", PlayerIndex.One));
            // The hinge measures closeness from player one's name tag (tags[0]). So the score
            // meter and timer observers follow that player's seat.
            Add<TiltFiveDemos.UIHinge>(sidesGo, ("positions", sides), ("viewer", tags[0].transform), ("currentClosestPosition", sides[0]));
            Add<UIHingeObserver>(round.ScoreMeter.gameObject, ("_rotateToClosestPosition", true));
            Add<UIHingeObserver>(round.Timer.gameObject, ("_rotateToClosestPosition", true));

            var arc = Obj("WandArc", go.transform);
            // The wand arc is aimed from the first wand and holds up to 40 points. The photo is
            // fixed at point 25, so maxPoints must stay above 25.
            var pointer = Add<TiltFiveDemos.WandPointer>(arc, ("line", arc.AddComponent<LineRenderer>()), ("aim", round.Wands[0]), ("maxPoints", 40));
            Add<PhotoFollowArc>(Obj("Photo", go.transform), ("arc", pointer), ("point", 25));

            // The board's configuration, updated live so that button 1's calibration turns the board.
            Add<SceneConfiguration>(board.gameObject, ("m_liveUpdate", true));
            board.gameObject.AddComponent<SceneCalibration>();
        }

        [Scene("IntermediateScene")]
        public static void IntermediateScene()
        {
            // Builds one title material per WheelGames entry, including Exit at index 0, so the
            // changer's material index matches the wheel option index.
            var title = Obj("CartridgeTitle").AddComponent<MeshRenderer>();
            var materials = new Material[WheelGames.Length];
            for (int i = 0; i < materials.Length; i++) materials[i] = new Material(Shader.Find("Standard")) { name = "Title " + WheelGames[i].title };
            Add<IntermediarySceneChanger>(Obj("IntermediarySceneChanger"), ("cartridgeTitleMesh", title), ("cartridgeTitleMaterials", materials));
        }
    }
}
