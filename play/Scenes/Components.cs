// The Components scene: the general components no game scene holds (Framework, visuals, followers, timed
// and scene helpers, audio helpers), placed as a scene would with a scene core, a wand, an input manager and
// the main camera. Markers ("Front", "Tip") are children one unit ahead so a dump shows where things face.
using CustomLorvavioScript;
using Framework;
using Race;
using TiltFive;
using TiltFiveDemos;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The layer index does three jobs in this scene: it names the "GameArea" layer, it is the
        /// board's layer, and it becomes the bit mask 1 &lt;&lt; 25 (33554432) given to
        /// CheckIfLookingAtGameArea. Change it in this one place so all three stay matched. It must
        /// stay within 0 to 31 to fit a LayerMask bit.
        /// </summary>
        public const int GameAreaLayer = 25;

        /// <summary>
        /// The sound names that this scene's components ask for by string, such as the pop-up,
        /// gong, chime, power-up and welcome sounds, are all in this list. A name that is not in it
        /// is not part of the groups registered at scene start.
        /// </summary>
        public static readonly string[] ComponentSounds =
        {
            "SFX_PopIn", "SFX_PopOut", "SFX_Banner", "SFX_Gong", "SFX_Chime", "VO_Welcome", "PE_Zoom01", "SFX_PowerUp",
        };

        /// <summary>
        /// The scene is built in a set order. The sounds, the layer name and the digit textures
        /// come first, so they exist before any component that names them is added. The camera then
        /// gets its Camera component before the helper groups run, because Followers reads that
        /// component from the camera's transform.
        /// </summary>
        [Scene("Components")]
        public static void Components()
        {
            // This runs before any component that plays one of these names is created.
            SoundGroups(1f, ComponentSounds);
            // The layer name is defined before the board is put on that layer.
            LayerMask.Define("GameArea", GameAreaLayer);
            // The loop includes 9, so it registers ten textures. For example, i = 3 registers
            // "Game/Textures/Digits/3" as an 8×8 texture named "3".
            for (int i = 0; i <= 9; i++) Resources.Register("Game/Textures/Digits/" + i, new Texture2D(8, 8) { name = i.ToString() });

            // The scene core (globals, audio), the wand, the player's input and the camera.
            Add<SceneCore>(Obj("SceneCore"), ("m_gameName", "Components"));
            // Both wands are children of the Tilt Five manager, so they move with it.
            var t5 = Obj("Tilt Five").AddComponent<TiltFiveManager2>();
            var wand = Obj("Wand 1", t5.transform);
            // Indexes 0 and 1 are used, so allPlayerSettings needs at least two entries. Each wand
            // object becomes the right-wand aim point for its own player.
            t5.allPlayerSettings[0].rightWandSettings.aimPoint = wand;
            var wand2 = Obj("Wand 2", t5.transform);
            t5.allPlayerSettings[1].rightWandSettings.aimPoint = wand2;
            // The camera starts 1.2 units up and 1.2 units behind the origin, facing the board at
            // z 0.5.
            var cam = Obj("Main Camera", null, new Vector3(0, 1.2f, -1.2f));
            // The "MainCamera" tag is what Unity's Camera.main looks for.
            cam.tag = "MainCamera";
            // Player one's glasses carry the camera, so the player's pose moves it round the board.
            t5.allPlayerSettings[0].glassesSettings.headPoseCamera = cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            cam.AddComponent<FindCamera>();
            // Input is read for player one's right controller.
            Add<Uno.InputManager>(Obj("InputManager 1"), ("PlayerIndex", PlayerIndex.One), ("ControllerIndex", ControllerIndex.Right));
            // The board's thin box, 2 × 0.02 × 1.6, is on the GameArea layer, so it is the object
            // covered by the mask handed to CheckIfLookingAtGameArea in Visuals.
            var board = Obj("Board", null, new Vector3(0, 0, 0.5f));
            board.layer = GameAreaLayer;
            board.AddComponent<BoxCollider>().size = new Vector3(2f, 0.02f, 1.6f);
            board.AddComponent<FixedScale>();
            board.AddComponent<FixedSize>();
            board.AddComponent<FixedWorldScale>();
            board.AddComponent<SetPlayerPosition>();

            // Every helper group gets its transforms passed in. Followers must run after the
            // Camera component is added above, or its GetComponent<Camera>() finds nothing.
            Settings(cam.transform);
            FrameworkParts(cam.transform, wand.transform);
            Followers(cam.transform, wand.transform, wand2.transform);
            StarEffects();
            Visuals(wand.transform);
            TimedHelpers();
            AudioHelpers();
            Graybox();
        }

        /// <summary>A level block built in graybox: its box mesh with the size in its scale, its final mesh kept aside.</summary>
        private static void Graybox()
        {
            // The block is created inactive and only activated once its components and fields are
            // set. In Unity, a component added to an inactive object does not run Awake until the
            // object is activated.
            var block = Obj("Graybox", null, new Vector3(0.8f, 0.15f, 1.2f), active: false);
            // The block's size is carried by its scale, 0.4 × 0.2 × 0.1, and not by the mesh.
            block.transform.localScale = new Vector3(0.4f, 0.2f, 0.1f);
            var grayboxMesh = new Mesh { name = "Graybox" };
            block.AddComponent<MeshFilter>().sharedMesh = grayboxMesh;
            block.AddComponent<BoxCollider>();
            Painted(block, "Graybox");
            // The toggle holds both meshes. The mesh filter starts on the graybox mesh, and the
            // "Wall" mesh is only reachable through the toggle.
            Add<GrayboxToggle>(block, ("m_GrayboxMesh", grayboxMesh), ("m_FinalMesh", new Mesh { name = "Wall" }));
            block.SetActive(true);
        }

        /// <summary>
        /// Creates an object with one child marker, so a dump shows which way the object faces. By
        /// default the marker is "Front" at Vector3.forward, one unit along local +z. Pointer
        /// passes "Tip" and Vector3.right instead.
        /// </summary>
        private static GameObject Marked(string name, Vector3 position, string marker = "Front", Vector3? markerOffset = null)
        {
            var go = Obj(name, null, position);
            Obj(marker, go.transform, markerOffset ?? Vector3.forward);
            return go;
        }

        /// <summary>
        /// Every call makes a new Standard material named after its argument, so no two renderers
        /// share a material. The renderer is returned so callers can pass it straight in as a field
        /// value.
        /// </summary>
        private static MeshRenderer Painted(GameObject go, string material)
        {
            var r = go.AddComponent<MeshRenderer>();
            r.material = new Material(Shader.Find("Standard")) { name = material };
            return r;
        }

        /// <summary>
        /// These are scene-wide settings objects, each on its own root object.
        /// </summary>
        private static void Settings(Transform camera)
        {
            var settings = Obj("Settings");
            settings.AddComponent<frametarget>();
            settings.AddComponent<lock60fps>();
            // A gravity of -4.9 is about half of Unity's default -9.81, so the balls that drop in
            // this scene fall more slowly.
            Add<ChangeInGravity>(settings, ("newGravity", new Vector3(0, -4.9f, 0)));
            var listener = Obj("Listener");
            listener.AddComponent<AudioListener>();
            listener.AddComponent<dumplistener>();
            var reset = Obj("Reset");
            reset.AddComponent<ForcedReset>();
            var hinge = Obj("Hinge");
            var markers = new Transform[4];
            // The four positions lie one unit from the hinge, in index order: -z, +x, +z, -x.
            Vector3[] at = { new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(-1, 0, 0) };
            for (int i = 0; i < 4; i++) markers[i] = Obj("Position" + i, hinge.transform, at[i]).transform;
            // The position markers are children of the hinge, named Position0 to Position3, and
            // are passed in that same index order.
            Add<ControlRotationHinge>(hinge, ("_cameraTransform", camera), ("_positions", markers));
        }

        /// <summary>
        /// Several objects here are linked across sections. The billboard is turned off later by
        /// SignSwitch, the dropped ball lands on the gong, and the level clock drives the level
        /// end.
        /// </summary>
        private static void FrameworkParts(Transform camera, Transform wand)
        {
            // A pool of balls, taken and returned by whoever needs one.
            var ball = Prefab("PooledBall");
            // The pool holds 3 copies of this ball prefab.
            ball.AddComponent<SphereCollider>().radius = 0.05f;
            Add<ObjectPool>(Obj("Pool"), ("m_size", 3), ("m_prefab", ball));

            // Text pop-ups by id, and a banner that plays its steps.
            var popup = Prefab("Popup");
            var uiSystem = Obj("UISystem");
            TextPopup(popup, "SFX_PopIn");
            // The pop-up prefab is registered under the id "Points", and the UISystem's own
            // transform is its origin.
            Add<UISystem>(uiSystem, ("m_ui", new[] { new UISystem.UIInfo { id = "Points", ui = popup } }), ("m_origin", uiSystem.transform));
            // The banner is built as a scene object through the same pop-up helper, but with its
            // own opening sound. Its text is set through the TextUI that the helper returns.
            TextPopup(Obj("Banner", null, new Vector3(0, 0.5f, 1f)), "SFX_Banner").text = "Components";

            var title = Obj("Title", null, new Vector3(0, 0.8f, 1f));
            title.AddComponent<TextMesh>();
            // The shadow text sits 0.01 units right, down and behind the title.
            Obj("Shadow", title.transform, new Vector3(0.01f, -0.01f, 0.01f)).AddComponent<TextMesh>();
            title.AddComponent<TextShadow>();

            // The billboard is kept in a variable so SignSwitch can turn it off four seconds in.
            var billboard = Add<Billboard>(Marked("Sign", new Vector3(0.5f, 0.3f, 0.5f)), ("m_Axis", Billboard.eAxis.X));

            // Follows the wand; button 1 toggles to the camera.
            var hand = Obj("Hand", null, new Vector3(0, 0.05f, 0.1f));
            Add<FollowWand>(hand, ("m_followType", FollowInput.eFollowType.FollowPosition), ("m_toggleButton", InputEvent.eID.BUTTON_1),
                ("m_camPosOffset", new Vector3(0, -0.2f, 0.5f)), ("cameraToFollow", camera), ("wandToFollow", wand));

            var music = Obj("Music");
            // The music clip is 30 seconds long. The player fades it in over 2 seconds and out
            // over 1 second, up to a volume of 0.8.
            music.AddComponent<AudioSource>().clip = new AudioClip("Music_Theme", 30f);
            Add<MusicPlayer>(music, ("m_maxVolume", 0.8f), ("m_fadeInTime", 2f), ("m_fadeOutTime", 1f), ("m_playOnAwake", true));

            // A ball dropped on the gong.
            var gong = Obj("Gong", null, new Vector3(-0.5f, 0f, 0.5f));
            // The gong is a 0.3 × 0.05 × 0.3 box at (-0.5, 0, 0.5). An impact of 0.5 is required
            // before its sound plays.
            gong.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.05f, 0.3f);
            Add<PlaySoundOnCollide>(gong, ("m_soundName", "SFX_Gong"), ("m_RequiredImpact", 0.5f));
            // The ball starts 0.5 units straight above the gong, with a Rigidbody, so gravity
            // carries it down. It passes through the trapdoor trigger at y 0.3, built in
            // TimedHelpers, before it reaches the gong.
            var dropped = Obj("DroppedBall", null, new Vector3(-0.5f, 0.5f, 0.5f));
            dropped.AddComponent<SphereCollider>().radius = 0.05f;
            dropped.AddComponent<Rigidbody>();

            // The flare object is deactivated after 2 seconds.
            Add<DeactivateAfter>(Obj("Flare", null, new Vector3(0.3f, 0.3f, 0.3f)), ("m_delay", 2f));
            Add<SetEnabledAfter>(Obj("SignSwitch"), ("m_component", billboard), ("m_enabled", false), ("m_delay", 4f));
            // The level's clock: when it runs out, the level end loads the next scene a second later.
            var clock = Obj("LevelClock", null, new Vector3(0, 1f, 1f));
            Animator(clock, PulseController("LevelClock"));
            Obj("LevelClockDigits", clock.transform).AddComponent<TextMeshPro>();
            // The clock starts when it becomes active and counts from 6 to 0, shown as two digits.
            // It uses white text that pulses red, with a pulse time of 0.5.
            var clockData = new global::Timer.Data { startOnActive = true, startTime = 6f, endTime = 0f, countdownTime = 0f, textColor = Color.white, textPulseColor = Color.red, pulseTime = 0.5f, numDigits = 2, fontSize = 10f };
            // global:: makes this the namespace-less Timer type and not any other type named Timer
            // that the usings or the Play namespace bring into reach. Both texture offsets are
            // zero.
            Add<global::Timer>(clock, ("m_data", clockData), ("m_renderer", Painted(clock, "LevelClock")), ("m_startTextureOffset", Vector2.zero), ("m_endTextureOffset", Vector2.zero));
            Add<LoadOnTimerUp>(Obj("LevelEnd"), ("m_SceneToLoad", "Boot"), ("m_Delay", 1f));
        }

        /// <summary>
        /// Every call builds a new controller for the object it is given. The grow and fade clips
        /// serve both as animator states and as the animations that the TextUI events name.
        /// </summary>
        private static TextUI TextPopup(GameObject go, string sfx)
        {
            go.AddComponent<TextMeshPro>();
            var c = new AnimatorControllerAsset("Popup");
            c.AddState("Idle", 1f, true);
            var grow = Clip("PopupGrow", 1f);
            var fade = Clip("PopupFade", 0.5f);
            c.AddState("PopupGrow", grow);
            c.AddState("PopupFade", fade);
            Animator(go, c);
            // The grow event at 0.5 plays the opening sound passed in. The fade event at 1 always
            // plays SFX_PopOut.
            return Add<TextUI>(go, ("m_events", new[]
            {
                new TextUI.UIEvent { animation = grow, time = 0.5f, sfx = sfx },
                new TextUI.UIEvent { animation = fade, time = 1f, sfx = "SFX_PopOut" },
            }));
        }

        private static void Followers(Transform camera, Transform wand, Transform wand2)
        {
            // A mover the others follow: it steps between offsets.
            var mover = Obj("Mover", null, new Vector3(0, 0.2f, 0.5f));
            // Three offsets, with a 1-second move between them, a 0.5-second wait at each, and a
            // 0.5-second delay before the first move.
            Add<AutoMove>(mover, ("m_offsets", new[] { Vector3.zero, new Vector3(0.4f, 0, 0), new Vector3(0.4f, 0, 0.4f) }),
                ("m_moveDuration", 1f), ("m_waitDuration", 0.5f), ("m_startDelay", 0.5f));
            // The chaser keeps a distance of 0.3 and a height of 0.2 relative to the mover.
            Add<SmoothFollow>(Obj("Chaser", null, new Vector3(0, 0.5f, 0)), ("target", mover.transform), ("distance", 0.3f), ("height", 0.2f));
            // The Y multiplier of 0 and the Y offset of 0.01 are the settings applied relative to
            // the mover's transform.
            Add<TransformRelative>(Obj("MoverShadow"), ("m_origin", mover), ("m_multiplierY", 0f), ("m_offsetY", 0.01f));
            // Here the marker is a "Tip" along +x, not a "Front" along +z. The pointer is given
            // the wand as its source and the mover as its target.
            Add<PointAt>(Marked("Pointer", new Vector3(0, 0.2f, 0), "Tip", Vector3.right), ("m_source", wand), ("m_target", mover.transform));
            Add<MirrorTransformPos>(Obj("WandMirror"), ("toFollow", wand));
            // This depends on the Camera component added to the camera in Components before this
            // method is called.
            Add<LookAtCamera>(Obj("Screen"), ("Camera2Follow", camera.GetComponent<Camera>()), ("CameraDistance", 1f));
            Add<FaceCam>(Marked("Face", new Vector3(0.5f, 0.2f, 0.8f)), ("damping", 5f));
            Obj("Cursor", null, new Vector3(0, 0.1f, 0.3f)).AddComponent<TransformController>();

            // A dart thrown along the wand's arc once it is drawn.
            var arc = Obj("Arc", wand);
            arc.AddComponent<LineRenderer>();
            Add<LorvavioWandPointerArc>(arc, ("aim", wand), ("maxPoints", 50));
            var dart = Obj("Dart", null, new Vector3(0, 0.3f, -0.05f));
            dart.AddComponent<SphereCollider>().radius = 0.02f;
            // Gravity is off, so the dart stays where it is until its follower runs.
            dart.AddComponent<Rigidbody>().useGravity = false;
            var follow = Add<FollowLineRenderer>(dart, ("speed", 5));
            // The follower starts disabled. DartLaunch enables it after 0.5 seconds, and only then
            // does the dart start following the line.
            follow.enabled = false;
            Add<SetEnabledAfter>(Obj("DartLaunch"), ("m_component", follow), ("m_enabled", true), ("m_delay", 0.5f));
            // The second wand's arc and its dart.
            var arc2 = Obj("Arc2", wand2);
            arc2.AddComponent<LineRenderer>();
            Add<LorvavioWandPointerArc2>(arc2, ("aim", wand2), ("maxPoints", 50));
            var dart2 = Obj("Dart2", null, new Vector3(0.3f, 0.3f, -0.05f));
            dart2.AddComponent<SphereCollider>().radius = 0.02f;
            dart2.AddComponent<Rigidbody>().useGravity = false;
            var follow2 = Add<FollowLineRenderer2>(dart2, ("speed", 5));
            follow2.enabled = false;
            Add<SetEnabledAfter>(Obj("Dart2Launch"), ("m_component", follow2), ("m_enabled", true), ("m_delay", 0.5f));

            // Motion of its own.
            Add<Bounce>(Obj("Bouncer", Obj("BouncerBase", null, new Vector3(-0.3f, 0, 0.8f)).transform), ("m_amplitude", 0.1f), ("m_rate", 3f), ("m_offset", 1f));
            Add<CircularMotion>(Obj("Orbiter", null, new Vector3(0, 0.3f, 0.8f)), ("m_xRange", 0.2f), ("m_xRate", 1f), ("m_yRange", 0.2f), ("m_yRate", 1f));
            var trophy = Marked("Trophy", new Vector3(0.6f, 0.1f, 0.6f));
            // The spin axis is given as the vector (0, 90, 0).
            Add<TrophySpinner>(trophy, ("m_spinAxis", new Vector3(0, 90, 0)), ("Spin", true));
        }

        private static void Visuals(Transform wand)
        {
            // The frame counter on four digit tiles.
            var fps = Obj("FPS", null, new Vector3(-0.6f, 0.6f, 1f));
            // Each digit tile is placed 0.05 further along -x, from Digit0 at 0 to Digit3 at
            // -0.15. Every tile gets a painted renderer, and a Digit component on the same object.
            var digits = Obj("FPSDigits", fps.transform).AddComponent<Digits>();
            for (int i = 0; i < 4; i++) Painted(Obj("Digit" + i, digits.transform, new Vector3(-0.05f * i, 0, 0)), "Digit").gameObject.AddComponent<Digit>();
            // The frame counter starts from frame 30 and writes to the digits built above.
            Add<FPS>(fps, ("m_startFrame", 30), ("m_FPSDigits", digits));

            // "Look at the board" shows while the wand points away from the game area.
            var hint = Obj("LookHint", null, new Vector3(0, 0.4f, 0.4f));
            var lookHere = Obj("LookHere", hint.transform);
            lookHere.AddComponent<TextMeshPro>().text = "Look at the board";
            // The mask is built from GameAreaLayer, the same layer the board is on.
            Add<CheckIfLookingAtGameArea>(hint, ("layermask", (LayerMask)(1 << GameAreaLayer)),
                ("origin", wand), ("elementToActivate", lookHere));

            // Two screens, only the first shown, that one shaking.
            var screens = Obj("Screens");
            // The shaking camera sits at (0, 1, -1) under Screens, and the second camera sits at
            // Screens' own origin.
            var shake = Obj("ShakeCamera", screens.transform, new Vector3(0, 1f, -1f));
            shake.AddComponent<Camera>();
            Add<CameraController>(shake, ("m_AmplitudeShake", 0.05f));
            Obj("SecondCamera", screens.transform).AddComponent<Camera>();
            screens.AddComponent<ScreenController>();
            // The probe holds its own Camera and a "Chrome" renderer next to CubeMapRenderer.
            var probe = Obj("Probe", null, new Vector3(0, 0.3f, 0));
            probe.AddComponent<Camera>();
            Painted(probe, "Chrome");
            probe.AddComponent<CubeMapRenderer>();

            // Scrolling and stepping textures.
            var belt = Obj("Belt");
            // The scroller is given the belt's own renderer, created in the same line.
            Add<CastARUVScroller>(belt, ("m_renderer", Painted(belt, "Belt")), ("UScrollSpeed", 0.5f));
            var bulbs = Obj("Bulbs");
            Painted(bulbs, "Bulbs");
            Add<BulbStepper>(bulbs, ("m_hdelta", 0.25f), ("m_time", 0.5f));
            var water = Obj("Water");
            Painted(water, "Water");
            Add<UVScroll>(water, ("m_rate", new Vector2(0, 0.2f)));
            var sky = Obj("Sky");
            Painted(sky, "Sky");
            // Only the first scroll speed is non-zero here.
            Add<ScrollingTexture>(sky, ("scrollSpeed0", 0.1f), ("scrollSpeed1", 0f));

            // Random looks, a power-up text, flashing.
            var decor = Obj("Decor");
            Painted(decor, "Decor");
            // The decor is turned 90 degrees about y before RandomizeRotation, which has a maximum
            // of 15 degrees about y.
            decor.transform.eulerAngles = new Vector3(0, 90, 0);
            decor.AddComponent<ColorCyclerRandomizer>();
            decor.AddComponent<WaveRandomizer>();
            Add<RandomizeRotation>(decor, ("m_maxEulerRotation", new Vector3(0, 15, 0)));
            var rateUp = Obj("RateUp", null, new Vector3(0, 0.3f, 0.5f));
            rateUp.AddComponent<TextMeshPro>().text = "Fire rate up!";
            // The text has an offset of 0.2 upward, a rise time of 1 and a wait of 0.5, and plays
            // SFX_PowerUp.
            Add<FireRateUpText>(rateUp, ("m_offset", new Vector3(0, 0.2f, 0)), ("m_riseTime", 1f), ("m_waitTime", 0.5f), ("m_powerUpSound", "SFX_PowerUp"));
            var beacon = Obj("Beacon");
            Painted(beacon, "Beacon");
            Add<FlashRenderer>(beacon, ("m_timeOn", 0.5f), ("m_timeOff", 0.5f));
            Obj("ShaderSwitch").AddComponent<UnityStandardAssets.Utility.AutoMobileShaderSwitch>();
        }

        /// <summary>A star whose animation's events start and stop its sparkle and trail and set off its blast; each
        /// effect turns itself off once its last particle has died.</summary>
        private static void StarEffects()
        {
            var star = Obj("Star", null, new Vector3(-0.6f, 0.3f, 0.3f));
            // The local function captures the star, so every effect becomes a child of it. ps.main
            // returns a module struct whose setters write through to the particle system, so
            // setting fields on the local copy changes the system.
            ParticleSystem Fx(string name, bool loop, float duration)
            {
                var ps = Obj(name, star.transform).AddComponent<ParticleSystem>();
                var main = ps.main;
                // With playOnAwake off, an effect starts only when an animation event starts it.
                main.playOnAwake = false;
                main.loop = loop;
                main.duration = duration;
                main.startLifetime = 0.3f;
                main.stopAction = ParticleSystemStopAction.Disable;
                return ps;
            }
            // The blast is a single 0.2-second burst. The trail and the sparkle loop in 1-second
            // cycles until they are stopped.
            Add<Star>(star, ("m_blastFX", Fx("Blast", false, 0.2f)), ("m_trailFX", Fx("Trail", true, 1f)), ("m_sparkleFX", Fx("Sparkle", true, 1f)));
            var c = new AnimatorControllerAsset("Star");
            // On the 4-second clip, the sparkle runs from 0.5 to 3.5 and the trail from 1 to 2,
            // and the blast starts at 2.5. With a 0.3 lifetime, the blast's last particles die by
            // about 3.0, and then its stop action disables it.
            c.AddState("Shoot", Clip("StarShoot", 4f, Event(0.5f, "StartSparkleFX"), Event(1f, "StartTrailFX"), Event(2f, "StopTrailFX"),
                Event(2.5f, "StartBlastFX"), Event(3.5f, "StopSparkleFX")));
            Animator(star, c);
        }

        private static void TimedHelpers()
        {
            var sparks = Obj("Sparks");
            // The burst is a child of Sparks, and ParticlesDestroyWhenDone is on Sparks.
            var ps = Obj("Burst", sparks.transform).AddComponent<ParticleSystem>();
            var main = ps.main;
            // The burst emits for 1.5 seconds without looping, and each particle lives 0.5
            // seconds, so the last particles die about 2 seconds after it starts.
            main.duration = 1.5f;
            main.loop = false;
            main.startLifetime = 0.5f;
            sparks.AddComponent<ParticlesDestroyWhenDone>();
            // The bubble is given a self-destruct time of 2 seconds.
            Add<SelfDestructTimer>(Obj("Bubble", null, new Vector3(0.2f, 0.2f, 0.2f)), ("m_selfDestructTime", 2f));

            // The trapdoor switch the dropped ball falls through.
            var trapdoor = Obj("TrapdoorSwitch", null, new Vector3(-0.5f, 0.3f, 0.5f));
            var trapdoorBox = trapdoor.AddComponent<BoxCollider>();
            trapdoorBox.size = new Vector3(0.3f, 0.05f, 0.3f);
            // As a trigger, the switch reports the ball passing through and does not stop it, so
            // the ball still reaches the gong 0.3 units below.
            trapdoorBox.isTrigger = true;
            var eventSwitch = trapdoor.AddComponent<EventSwitch>();
            // The listener sits on a separate object and reaches the switch only through this
            // reference.
            Add<EventSwitchListener>(Obj("Trapdoor"), ("m_Switch", eventSwitch));
        }

        private static void AudioHelpers()
        {
            // The chime plays 1 second after it is created, in 2D, and is stopped when its object
            // is destroyed.
            Add<PlaySoundOnCreate>(Obj("Chime"), ("m_soundName", "SFX_Chime"), ("m_delay", 1f), ("m_3D", false), ("m_stopOnDestroy", true));
            // The welcome line plays on the VO channel at high priority, after a 0.5-second delay.
            Add<PlayVOOnCreate>(Obj("Announcer"), ("m_name", "VO_Welcome"), ("m_channel", AudioManager.eChannel.VO),
                ("m_priority", AudioManager.ePriority.HIGH), ("m_delay", 0.5f));
            var character = Obj("Character");
            // Both audio sources are added to the same object, one as the main source and one as
            // the secondary.
            Add<CharacterAudio>(character, ("m_AudioMain", character.AddComponent<AudioSource>()), ("m_AudioSecondary", character.AddComponent<AudioSource>()));
            character.AddComponent<CharacterPrototype>();
        }
    }
}
