// The Tilt Five front end: the intro, the MainMenu game wheel (CircularMenu with the game info, cartridge
// and audio displayers) with the player lobby (MultiglassesLobby) and the scene changer, and the
// IntermediateScene that shows the chosen cartridge and loads its game.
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
            ("Marbles", "Marbles", true, 4, "Race your marble to the finish"),
        };

        private static void FrontEndCore(string name, Transform parent)
        {
            Add<SceneCore>(Obj("SceneCore", parent), ("m_gameName", name));
            var fade = Obj("Fade", parent);
            var image = fade.AddComponent<Image>();
            image.color = Color.black;
            Add<FadeManager>(fade, ("blockingImage", image), ("fadedOutColor", Color.black), ("fadedInColor", new Color(0, 0, 0, 0)), ("fadeTimer", 0.5f));
        }

        [Scene("Intro")]
        public static void Intro()
        {
            var root = Obj("Intro");
            FrontEndCore("Intro", root.transform);
            Obj("Logo", root.transform).AddComponent<TextMeshPro>().text = "Tilt Five presents";
            Add<IntroManager>(Obj("IntroManager", root.transform), ("displayTimeInSeconds", 3f));
        }

        [Scene("MainMenu")]
        public static void MainMenu()
        {
            var root = Obj("MainMenu");
            FrontEndCore("MainMenu", root.transform);
            for (int p = 1; p <= 2; p++)
                Add<Uno.InputManager>(Obj("InputManager " + p, root.transform), ("PlayerIndex", (PlayerIndex)p), ("ControllerIndex", ControllerIndex.Right));
            var events = Obj("EventSystem", root.transform);
            events.AddComponent<EventSystem>();
            events.AddComponent<StandaloneInputModule>();
            Obj("SceneChanger", root.transform).AddComponent<SceneChanger>();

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
                MasterAudio.RegisterGroup(options[i].audio, 1.5f);
            }

            var info = Obj("GameInfo", root.transform);
            var title = Obj("Title", info.transform).AddComponent<TextMeshPro>();
            var description = Obj("Description", info.transform).AddComponent<TextMeshPro>();
            var infoDisplayer = Add<GameInfoDisplayer>(info, ("titleComponent", title), ("descriptionComponent", description));
            var cartridge = Obj("Cartridge", root.transform);
            var cartridgeDisplayer = Add<CartridgeDisplayer>(cartridge, ("myRenderer", cartridge.AddComponent<MeshRenderer>()));
            var audio = Obj("WheelAudio", root.transform).AddComponent<PlayAudioFamily>();

            var rotator = Obj("WheelRotator", root.transform);
            var wheelMaterial = new Material(Shader.Find("Standard")) { name = "Wheel" };
            var rotatorRenderer = rotator.AddComponent<MeshRenderer>();
            rotatorRenderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "WheelRim" }, wheelMaterial };
            var wheel = Obj("Wheel", rotator.transform);
            var icon = Prefab("WheelIcon");
            Add<WheelIcon>(icon, ("spriteRenderer", icon.AddComponent<SpriteRenderer>()));

            var lobby = BuildLobby(root.transform);

            Add<CircularMenu>(Obj("CircularMenu", root.transform), ("maxSegments", WheelGames.Length), ("radiosWidthApproximation", 1f / WheelGames.Length - 0.045f),
                ("selectables", options), ("defaultOption", 1), ("menuRotatorTransform", rotator.transform), ("menuRotatorRender", rotatorRenderer),
                ("targetMaterial", wheelMaterial), ("rotateMode", RotateMode.Fast), ("rotateSpeed", 0.3f), ("rotationAxis", new Vector3(0, 0, 1)),
                ("inputDeathZone", 0.5f), ("gameDisplayer", infoDisplayer), ("cartridgeDisplayer", cartridgeDisplayer), ("audioPlayer", audio),
                ("wheelIconPrefab", icon), ("wheelTransform", wheel.transform), ("wheelCenter", Vector3.zero), ("radio", 0.4f), ("multiglassesLobby", lobby));
        }

        /// <summary>The player-count dialog and the waiting dialog, their buttons wired as the scene's UnityEvents are.</summary>
        private static MultiglassesLobby BuildLobby(Transform parent)
        {
            var go = Obj("Lobby", parent, active: false);
            var selection = Obj("SelectionDialog", go.transform);
            var waiting = Obj("WaitingDialog", go.transform);
            Button MakeButton(string name, Transform p, float y, string label)
            {
                var b = Obj(name, p, new Vector3(0, y, 0));
                Obj("Label", b.transform).AddComponent<TextMeshProUGUI>().text = label;
                return b.AddComponent<Button>();
            }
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
            single.onClick.AddListener(lobby.OnSelectSingleplayer);
            two.onClick.AddListener(() => lobby.OnSelectMultiplayer(2));
            three.onClick.AddListener(() => lobby.OnSelectMultiplayer(3));
            four.onClick.AddListener(() => lobby.OnSelectMultiplayer(4));
            cancel.onClick.AddListener(lobby.OnCancel);
            back.onClick.AddListener(lobby.OnBack);
            return lobby;
        }

        /// <summary>The multi-glasses parts every game scene's round holds: the connection monitor that drives the
        /// pause panel's reconnect screen, and the two-player result on the end panel.</summary>
        public static void AddMultiglasses(RoundParts round)
        {
            var go = Obj("Multiglasses", round.Root.transform);
            Add<MultiglassesMonitor>(go, ("TiltFiveManager2", round.TiltFive));
            var result = Obj("GameResult", round.EndPanel.transform).AddComponent<TextMeshProUGUI>();
            Add<GameResultMessage>(go, ("messageText", result));
        }

        [Scene("IntermediateScene")]
        public static void IntermediateScene()
        {
            var title = Obj("CartridgeTitle").AddComponent<MeshRenderer>();
            var materials = new Material[WheelGames.Length];
            for (int i = 0; i < materials.Length; i++) materials[i] = new Material(Shader.Find("Standard")) { name = "Title " + WheelGames[i].title };
            Add<IntermediarySceneChanger>(Obj("IntermediarySceneChanger"), ("cartridgeTitleMesh", title), ("cartridgeTitleMaterials", materials));
        }
    }
}
