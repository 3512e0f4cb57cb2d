// The pieces the Unity assets host, and the tools, grouped as the code groups them: the PlayMaker actions and FSM
// bridges (HostedFsm), the uSequencer events (HostedSequence), the InControl devices over the XInput pad
// (HostedDevices, and SimpleExample's keyboard pads in HostedKeyboardPads), PellaRen's UDP on loopback
// (HostedPellaRen), the camera filters and debug tools (HostedDebug) and the signal and DOTween demos
// (HostedDemos). The FSM graphs, sequence timelines and device manager live in assets that do not exist, so the
// builders give them to the stand-ins as those assets would; the small host components below play the gamepad,
// the joystick and the far end of the UDP link, and print what a player would see change.
using System;
using System.Net;
using System.Text;
using CustomLorvavioScript;
using DarkTonic.MasterAudio;
using Framework;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using InControl;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Uno;
using WellFired;
using static Play.Build;
using CharacterController = Uno.CharacterController;
using InputManager = Uno.InputManager;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scene core, wand, player one's input manager and the camera, as a tool scene holds them.</summary>
        private static GameObject HostedBasics(string sceneName)
        {
            Add<SceneCore>(Obj("SceneCore"), ("m_gameName", sceneName));
            var t5 = Obj("Tilt Five").AddComponent<TiltFiveManager2>();
            t5.allPlayerSettings[0].rightWandSettings.aimPoint = Obj("Wand 1", t5.transform);
            Add<InputManager>(Obj("InputManager 1"), ("PlayerIndex", PlayerIndex.One), ("ControllerIndex", ControllerIndex.Right));
            var cam = Obj("FilterCamera", null, new Vector3(0, 1.2f, -1.2f));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        private static AudioMixerSnapshot GlobalSnapshot(int index)
        {
            var audio = Resources.Load<GameObject>("Globals").GetComponent<AudioManager>();
            return ((AudioMixerSnapshot[])Get(audio, "m_audioSnapShots"))[index];
        }

        /// <summary>The PlayMaker actions in one director FSM, the FSM bridges (game events, ready event, global event,
        /// RPC proxy), a fade and a short timer whose signals the listeners hear.</summary>
        [Scene("HostedFsm")]
        public static void HostedFsm()
        {
            SoundGroups(1.5f, "VO_Hosted_Hello", "AMB_Hosted_Crowd");
            HostedBasics("HostedFsm");
            var fade = Obj("Fade");
            var image = fade.AddComponent<Image>();
            Add<FadeManager>(fade, ("blockingImage", image), ("fadedOutColor", Color.black), ("fadedInColor", new Color(0, 0, 0, 0)), ("fadeTimer", 0.5f));
            var timer = Obj("Timer");
            Animator(timer, PulseController("Timer"));
            Obj("Clock", timer.transform).AddComponent<TextMeshPro>();
            var renderer = timer.AddComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("Standard"));
            var data = new global::Timer.Data { startTime = 2f, endTime = 0f, countdownTime = 0f, textColor = Color.white, textPulseColor = Color.red, pulseTime = 0.5f, numDigits = 2, fontSize = 10f };
            Add<global::Timer>(timer, ("m_data", data), ("m_renderer", renderer));
            Add<SceneConfiguration>(Obj("SceneConfiguration"));
            var creator = Prefab("HostedSoundGroups").AddComponent<DynamicSoundGroupCreator>().AddGroup("SFX_Hosted_Loaded", 1f);
            Resources.Register("Audio/HostedSoundGroups", creator);
            Resources.Register("GameModes/Classic", new TextAsset("{\"mode\":\"Classic\"}") { name = "Classic" });

            var director = Obj("Director");
            var pm = director.AddComponent<PlayMakerFSM>();
            DirectorGraph(pm.Fsm);
            director.AddComponent<FSMGameEvents>();
            Add<PlayMakerRPCProxy>(director, ("fsms", new[] { pm }));
            Add<SendGlobalEvent>(Obj("Sequencer"), ("eventName", "Restart"));

            var ready = Obj("ReadyGate");
            var rf = ready.AddComponent<PlayMakerFSM>().Fsm;
            rf.Name = "ReadyGate";
            rf.AddState("Waiting");
            rf.AddState("Ready", new DebugLog { text = "ready" });
            rf.AddTransition("Waiting", "Ready", "Ready");
            ready.AddComponent<FSMReadyEvent>();
        }

        /// <summary>Idle listens for button A (InputListener), the fade's end (SignalListener) and the instructions'
        /// hiding (SignalListenerParameter); A greets on the VO channel and waits for it; the fade's end quiets the
        /// mix, loads a sound group and fades; then the game mode loads and the FSM idles again.</summary>
        private static void DirectorGraph(Fsm fsm)
        {
            fsm.Name = "Director";
            fsm.AddVariable(new FsmString("Message") { Value = "nothing yet" });
            fsm.AddVariable(new FsmObject("Mode"));
            fsm.AddState("Idle", new DebugLog { text = "idle" },
                new InputListener { id = InputEvent.eID.BUTTON_A, state = Uno.Button.eState.PRESSED, inputEvent = FsmEvent.GetFsmEvent("Pressed") },
                new SignalListener { eventName = "FadeOutComplete", signalEvent = FsmEvent.GetFsmEvent("Faded") },
                new SignalListenerParameter { gameObject = new FsmOwnerDefault(), fsmName = "", signalName = "kHideInstructions", variableName = "Message", setValue = new FsmVar(VariableType.String, "instructions hidden") });
            fsm.AddState("Greet", new DebugLog { text = "A pressed" },
                new PlaySoundChannel { m_soundName = "VO_Hosted_Hello", m_channel = AudioManager.eChannel.VO, m_priority = AudioManager.ePriority.HIGH },
                new PlaySoundChannel { m_soundName = "AMB_Hosted_Crowd", m_channel = AudioManager.eChannel.AUDIENCE, m_priority = AudioManager.ePriority.HIGH },
                new WaitSoundChannel { m_channel = AudioManager.eChannel.VO, m_doneEvent = FsmEvent.GetFsmEvent("Done") });
            fsm.AddState("Quiet", new DebugLog { text = new FsmString("Message") },
                new StopSoundChannel { m_channel = AudioManager.eChannel.AUDIENCE },
                new TransitionToSnapshot { AudioSnapshot = GlobalSnapshot(2), TransitionTime = 0.5f },
                new RestoreConfiguration(), new UIReticle { Enable = false },
                new ResourcesLoadSoundGroup { assetPath = "Audio/HostedSoundGroups", successEvent = FsmEvent.GetFsmEvent("Loaded"), failureEvent = FsmEvent.GetFsmEvent("Missing") });
            fsm.AddState("Fade", new GameScreenFade { colorSource = Color.black, colorTarget = Color.clear, time = 1f, finishEvent = FsmEvent.GetFsmEvent("Faded") });
            fsm.AddState("Mode", new LoadGameMode { gameObject = new FsmOwnerDefault(), fsmName = "", gameModeName = "Classic", storeGameObject = new FsmObject("Mode"), setValue = new FsmVar() },
                new DebugLog { text = "game mode loaded" });
            fsm.AddState("Over", new DebugLog { text = "game over" });
            fsm.AddState("Exit", new DebugLog { text = "game exit" });
            fsm.AddTransition("Idle", "Pressed", "Greet");
            fsm.AddTransition("Idle", "Faded", "Quiet");
            fsm.AddTransition("Greet", "Done", "Idle");
            fsm.AddTransition("Quiet", "Loaded", "Fade");
            fsm.AddTransition("Quiet", "Missing", "Idle");
            fsm.AddTransition("Fade", "Faded", "Mode");
            fsm.AddTransition("Mode", "FINISHED", "Idle");
            fsm.AddTransition("Over", "GameExit", "Exit");
            fsm.AddGlobalTransition("GameOver", "Over");
            fsm.AddGlobalTransition("Restart", "Idle");
        }

        /// <summary>A cut-scene: a sequence that plays itself after a second, with its audio, snapshot, animation and
        /// episode-rewards events on the timeline, the host character they affect and the Game Director.</summary>
        [Scene("HostedSequence")]
        public static void HostedSequence()
        {
            SoundGroups(3f, "VO_Cutscene_Intro", "SFX_Cutscene_Whoosh", "SFX_Cutscene_Wave", "VO_Cutscene_Outro");
            HostedBasics("HostedSequence");
            Add<AmbientLightAdjuster>(Obj("AmbientLight"), ("ambientLightColor", new Color(0.2f, 0.2f, 0.4f)));

            var host = Obj("Host", null, new Vector3(0, 0, 0.6f));
            Obj("Head", Obj("Neck", host.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.05f, 0));
            var c = new AnimatorControllerAsset("Host");
            string[] states = { "Idle", "Wave" };
            for (int i = 0; i < states.Length; i++)
            {
                c.AddState(states[i], states[i] == "Wave" ? Clip("Wave", 1f, new AnimationEvent(0.3f, "PlayAudioChannelEventHandler") { stringParameter = "SFX_Cutscene_Wave" }) : new AnimationClip(states[i], 1f, true));
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            Animator(host, c);
            Add<AnimationController>(host, ("m_dataname", "Uno/Data/Avatar/HostAnimation"));
            host.AddComponent<AnimationAudioReceiver>();
            Add<CharacterController>(host, ("m_dataname", "Uno/Data/Avatar/Host"));
            Add<CharacterControllerGaze>(host, ("m_dataname", "Uno/Data/Avatar/HostGaze"), ("m_target", Obj("GazeTarget", null, new Vector3(0, 0.4f, 0.1f)).transform));

            var cutscene = Obj("Cutscene");
            var seq = Add<USSequencer>(cutscene, ("duration", 6f));
            CutsceneEvent<USPlayMasterAudioEvent>(cutscene, 0.5f, null, ("m_audioName", "VO_Cutscene_Intro"));
            CutsceneEvent<USPlay3DMasterAudioEvent>(cutscene, 1f, host, ("m_audioName", "SFX_Cutscene_Whoosh"));
            CutsceneEvent<USTransitionSnapshotAudioEvent>(cutscene, 1.5f, null, ("m_audioSnapshot", GlobalSnapshot(2)), ("m_transitionTime", 0.5f));
            CutsceneEvent<USUnoPlayAnimationoEvent>(cutscene, 2f, host, ("m_animation", "Wave"), ("m_duration", 1f));
            CutsceneEvent<USStopMasterAudioEvent>(cutscene, 2.5f, null, ("m_audioName", "VO_Cutscene_Intro"));
            CutsceneEvent<USGiveEpisodeRewardsEvent>(cutscene, 3f, null);
            CutsceneEvent<USPlayMasterAudioEvent>(cutscene, 3.5f, null, ("m_audioName", "VO_Cutscene_Outro"));
            Add<AutoPlaySequence>(Obj("AutoPlay"), ("sequence", seq), ("delay", 1f));
        }

        /// <summary>InControl with its XInput device manager over the gamepad, and an unknown joystick that InControl's
        /// joystick manager would attach with the fallback profile; the pad host plays both.</summary>
        [Scene("HostedDevices")]
        public static void HostedDevices()
        {
            Obj("InControl").AddComponent<InControlManager>();
            Obj("Pads").AddComponent<PadHost>();
        }

        /// <summary>SimpleExample's two keyboard-and-mouse pads (FPS profile), logged every frame.</summary>
        [Scene("HostedKeyboardPads")]
        public static void HostedKeyboardPads()
        {
            Obj("SimpleExample").AddComponent<SimpleExample>();
        }

        /// <summary>PellaRen's UDP link on this machine: the link host sends on loopback and receives.</summary>
        [Scene("HostedPellaRen")]
        public static void HostedPellaRen()
        {
            Obj("PellaRen").AddComponent<PellaRenLink>();
        }

        /// <summary>The camera filters and the debug tools, each moved by the wand's stick and buttons, and the OnGUI
        /// tools: the host's animation overlays and the log overlay with the frame-rate tracker's reports.</summary>
        [Scene("HostedDebug")]
        public static void HostedDebug()
        {
            var cam = HostedBasics("HostedDebug");
            cam.AddComponent<CameraFilterer>();
            cam.AddComponent<CameraFilterDebugger>();
            Add<ZoomDebug>(cam, ("m_debugText", Obj("ZoomText").AddComponent<TextMesh>()), ("m_zoomSpeed", 1f), ("m_useInput", true));

            var lamp = Obj("Lamp", null, new Vector3(0, 1, 0));
            var light = lamp.AddComponent<Light>();
            TextMeshPro Readout(string name) { return Obj(name).AddComponent<TextMeshPro>(); }
            Add<FieldDebugFloat>(Obj("LampDebug"), ("m_component", light), ("m_fieldName", "intensity"), ("m_activateKey", KeyCode.F1),
                ("m_displayText", Readout("LampReadout")), ("m_maxValue", 8f), ("m_adjustRate", 2f), ("m_displayPrecision", 0.01f));
            var prop = Obj("Prop", null, new Vector3(0, 0, 0.5f));
            Add<FieldDebugVector3>(Obj("PropPositionDebug"), ("m_component", prop.transform), ("m_fieldName", "localPosition"), ("m_activateKey", KeyCode.F2), ("m_displayText", Readout("PropPositionReadout")));
            Add<FieldDebugQuaternion>(Obj("PropRotationDebug"), ("m_component", prop.transform), ("m_fieldName", "localRotation"), ("m_activateKey", KeyCode.F3), ("m_displayText", Readout("PropRotationReadout")), ("m_adjustRate", 90f));
            Add<FieldDebugVector3Scale>(Obj("PropScaleDebug"), ("m_component", prop.transform), ("m_fieldName", "localScale"), ("m_activateKey", KeyCode.F4), ("m_displayText", Readout("PropScaleReadout")));

            Add<PositionDebug>(Obj("Slider", null, new Vector3(-0.5f, 0, 0)), ("m_debugText", Obj("SliderText").AddComponent<TextMesh>()), ("m_movement", new Vector3(1, 0, 1)), ("m_moveSpeed", 0.5f), ("m_local", true));
            Add<RotationDebug>(Obj("Spinner", null, new Vector3(0.5f, 0, 0)), ("m_debugText", Obj("SpinnerText").AddComponent<TextMesh>()), ("m_movement", new Vector3(0, 1, 0)), ("m_moveSpeed", 90f), ("m_local", true));
            Add<ScaleDebug>(Obj("Stretcher"), ("m_debugText", Obj("StretcherText").AddComponent<TextMesh>()), ("m_scaleSpeed", 0.5f));
            var ui = Obj("DebugCanvas");
            Add<ControlDebugger>(ui, ("axisText", Obj("AxisText", ui.transform).AddComponent<Text>()), ("triggerText", Obj("TriggerText", ui.transform).AddComponent<Text>()));
            Add<InputMain>(Obj("InputReadout", ui.transform), ("m_text", Obj("InputText", ui.transform).AddComponent<Text>()));
            Obj("BuildVersion").AddComponent<TextMeshPro>().gameObject.AddComponent<BuildVersionDisplay>();

            // The OnGUI tools: the host's animation overlays (ticked on) and the log overlay, which the frame-rate
            // tracker's reports fill.
            var host = EpisodeHost();
            Add<AnimationControllerDebug>(host, ("m_active", true));
            Add<AnimationAnimatorDebug>(host, ("m_active", true));
            Obj("LogOverlay").AddComponent<LogOverlay>();
            Obj("FrameRate").AddComponent<FrameRateTracker>();
        }

        /// <summary>The SK signal demo (timed light switching, animation-event signals to the cube and the light) and the
        /// DOTween demos (two yoyo cubes, a looping sequence, a delayed turn).</summary>
        [Scene("HostedDemos")]
        public static void HostedDemos()
        {
            var lamp = Obj("DemoLight", null, new Vector3(0, 2, 0));
            lamp.AddComponent<Light>();
            lamp.AddComponent<DemoLightSignalHandler>();
            var cube = Obj("DemoCube");
            cube.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "CubeMaterial", color = Color.white };
            cube.AddComponent<DemoCubeSignalHandler>();
            Obj("DemoEmitter").AddComponent<DemoSignalEmitter>();
            var animated = Obj("DemoAnimated");
            var c = new AnimatorControllerAsset("DemoAnimated");
            c.AddState("Loop", Clip("DemoLoop", 3.5f, new AnimationEvent(1f, "EmitSignal") { stringParameter = DemoSignalManager.kSignalRed },
                new AnimationEvent(2.5f, "EmitSignal") { stringParameter = DemoSignalManager.kToggleLight }));
            c.AddTransition("Loop", "Loop", exitTime: 1f);
            Animator(animated, c);
            animated.AddComponent<DemoAnimEventEmitter>();
            Add<Watcher>(Obj("Screen"), ("light", lamp.GetComponent<Light>()), ("cube", cube.GetComponent<Renderer>()));

            Add<Basics>(Obj("Basics"), ("cubeA", Obj("CubeA", null, new Vector3(-1, 0, 0)).transform), ("cubeB", Obj("CubeB", null, new Vector3(1, 0, 0)).transform));
            Add<Sequences>(Obj("Sequences"), ("target", Obj("SequenceTarget").transform));
            Add<RotatorDelay>(Obj("RotatorDelay"), ("delay", 1f));
        }
    }

    /// <summary>Host side of the gamepad and joystick (what a player's hands do to them), called from the input file:
    /// PadConnect/PadDisconnect, PadStickX/PadStickY (left stick), PadPress/PadRelease (button name), and an unknown
    /// joystick plugged in (PlugJoystick) with its first analog and button (JoystickAnalog0, JoystickButton0). Prints
    /// each attached device's changed controls, as a controller test screen shows them.</summary>
    public class PadHost : MonoBehaviour
    {
        private float stickX, stickY;
        private InControl.UnityInputDevice joystick;
        private readonly System.Collections.Generic.Dictionary<string, float> shown = new System.Collections.Generic.Dictionary<string, float>();

        public void PadConnect(int pad) { XInputDotNetPure.Host.Connect((XInputDotNetPure.PlayerIndex)(pad - 1)); }
        public void PadDisconnect(int pad) { XInputDotNetPure.Host.Disconnect((XInputDotNetPure.PlayerIndex)(pad - 1)); }
        public void PadStickX(float x) { stickX = x; XInputDotNetPure.Host.SetThumbStick(XInputDotNetPure.PlayerIndex.One, true, stickX, stickY); }
        public void PadStickY(float y) { stickY = y; XInputDotNetPure.Host.SetThumbStick(XInputDotNetPure.PlayerIndex.One, true, stickX, stickY); }
        public void PadPress(string button) { XInputDotNetPure.Host.SetButton(XInputDotNetPure.PlayerIndex.One, button, true); }
        public void PadRelease(string button) { XInputDotNetPure.Host.SetButton(XInputDotNetPure.PlayerIndex.One, button, false); }

        /// <summary>What InControl's joystick manager does for a joystick no profile knows.</summary>
        public void PlugJoystick(string name)
        {
            joystick = new InControl.UnityInputDevice(new UnityUnknownDeviceProfile(name), 1);
            InControl.InputManager.AttachDevice(joystick);
        }
        public void JoystickAnalog0(float value) { UnityEngine.Input.SetAxis("joystick 1 analog 0", value); }
        public void JoystickButton0(bool down) { UnityEngine.Input.SetKey("joystick 1 button 0", down); }

        private void LateUpdate()
        {
            foreach (var device in InControl.InputManager.Devices)
                foreach (InputControlType type in Enum.GetValues(typeof(InputControlType)))
                {
                    float value = device.GetControl(type).Value, last;
                    var key = device.Name + " " + type;
                    if (shown.TryGetValue(key, out last) ? last == value : value == 0f) continue;
                    shown[key] = value;
                    EngineLoop.Print("pad: " + key + " = " + value);
                }
        }

        private void OnDestroy()
        {
            XInputDotNetPure.Host.Disconnect(XInputDotNetPure.PlayerIndex.One);
            if (joystick != null) InControl.InputManager.DetachDevice(joystick);
        }
    }

    /// <summary>The far end of PellaRen's link, on this machine only: receives at the port from the PELLAREN_PORT
    /// setting (default 47655) and sends there on loopback from the same machine. SendHost sends a game's host
    /// data as JSON, SendColor a colour; each datagram received is parsed and printed.</summary>
    public class PellaRenLink : MonoBehaviour
    {
        public const string PortSetting = "PELLAREN_PORT";
        private PellaRen.TIUdpReceive receive;
        private PellaRen.TIUdpSend send;
        private int pending;

        public static int Port
        {
            get { int p; return int.TryParse(Environment.GetEnvironmentVariable(PortSetting), out p) ? p : 47655; }
        }

        private void Start()
        {
            EngineLoop.Print("PellaRen: external connectivity " + PellaRen.PellaRenUtils.TestExternalConnectivity());
            receive = new PellaRen.TIUdpReceive();
            receive.Init(Port);
            send = new PellaRen.TIUdpSend();
            send.Init(IPAddress.Loopback.ToString(), Port);
        }

        public void SendHost(string gameName)
        {
            var host = new NetworkingShim.HostData { comment = "table 1", connectedPlayers = 1, gameName = gameName, gameType = "Uno", ip = new[] { IPAddress.Loopback.ToString() }, playerLimit = 4, port = Port };
            Send(PellaRen.PellaRenUtils.ToJson(host));
        }

        public void SendColor(string name)
        {
            Send(PellaRen.PellaRenUtils.ToJson(name == "red" ? Color.red : Color.green));
        }

        private void Send(string json)
        {
            int sent = send.Send(Encoding.UTF8.GetBytes(json));
            pending++;
            EngineLoop.Print("PellaRen: sent " + sent + " bytes: " + json);
        }

        private void Update()
        {
            if (receive == null) return;
            // The datagram crosses this machine in well under a second of real time; the frame waits for it.
            var deadline = DateTime.UtcNow.AddSeconds(1);
            var packets = receive.Read();
            while (pending > 0 && packets.Count == 0 && DateTime.UtcNow < deadline) { System.Threading.Thread.Sleep(2); packets = receive.Read(); }
            while (packets.Count > 0)
            {
                pending = Math.Max(0, pending - 1);
                var packet = packets.Dequeue();
                string json = Encoding.UTF8.GetString(packet.bytes);
                var host = new NetworkingShim.HostData();
                var color = new Color();
                if (json.Contains("gameName") && PellaRen.PellaRenUtils.FromJson(json, ref host))
                    EngineLoop.Print("PellaRen: received from " + packet.source.Address + ": game " + host.gameName + " (" + host.gameType + "), " + host.connectedPlayers + "/" + host.playerLimit + " players at " + string.Join(",", host.ip) + ":" + host.port);
                else if (PellaRen.PellaRenUtils.FromJson(json, ref color))
                    EngineLoop.Print("PellaRen: received from " + packet.source.Address + ": colour " + color);
            }
        }

        private void OnDestroy()
        {
            if (send != null) send.Shutdown();
            if (receive != null) receive.Shutdown();
        }
    }

    /// <summary>What a player sees change in the signal demo: the light going on or off and the cube's colour.</summary>
    public class Watcher : MonoBehaviour
    {
        [SerializeField] private Light light;
        [SerializeField] private Renderer cube;
        private bool? lightOn;
        private Color? cubeColor;

        private void LateUpdate()
        {
            if (light != null && light.enabled != lightOn) { lightOn = light.enabled; EngineLoop.Print("light " + light.name + (light.enabled ? " on" : " off")); }
            if (cube != null && cube.sharedMaterial.color != cubeColor) { cubeColor = cube.sharedMaterial.color; EngineLoop.Print("cube " + cube.name + " colour " + cube.sharedMaterial.color); }
        }
    }
}
