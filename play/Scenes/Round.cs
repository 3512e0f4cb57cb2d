// The round every game scene shares, built from the project's own components: scene core, input, fade,
// instructions, countdown, timer, time's-up banner, score meter with goals, points text, pause, early exit
// and the end panel; and the globals prefab (ServiceLocator, AppManager, AudioManager) that SceneCore's
// start-up check instantiates once.
using CustomLorvavioScript;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Uno;
using static Play.Build;

namespace Play
{
    /// <summary>
    /// Holds the round objects that Add returns, so a game's own builder can wire its components to
    /// them.
    /// </summary>
    public class RoundParts
    {
        /// <summary>
        /// PausePanel and EndPanel are the inactive child panels, not the objects that carry
        /// PauseGame and EndGamePanel.
        /// </summary>
        public GameObject Root, Instructions, PointsTextPrefab, EndPanel, PausePanel;
        public global::Timer Timer;
        public ScoreMeter ScoreMeter;
        public Camera Camera;
        public TiltFiveManager2 TiltFive;
        /// <summary>Each player's wand aim point (index 0 is player one), posed by the device.</summary>
        public Transform[] Wands;
    }

    /// <summary>
    /// Everything here runs at build time. Each Build* helper makes one part under the round root
    /// and returns only what RoundParts or a later step needs.
    /// </summary>
    public static class Round
    {
        /// <summary>Sound groups every round plays (VO, countdown, time's up, shared effects).</summary>
        public static readonly string[] SharedSounds =
        {
            "MiniGames_Countdown_Narrator_Three!", "MiniGames_Countdown_Narrator_Two!", "MiniGames_Countdown_Narrator_One!",
            "MiniGames_Countdown_Narrator_GO!", "MiniGames_TimesUp!", "PostGame", "SFX_StarGoal", "SFX_Points", "SFX_PointsNegative",
        };

        /// <summary>The globals prefab under Resources "Globals": loaded by SceneCore's start-up check.</summary>
        public static void RegisterGlobals()
        {
            // Each component goes onto the prefab before the Resources.Register call at the end.
            // AddSessionManagers returns early if the prefab already has a GameDirector, so the
            // session managers are never added twice.
            var globals = Prefab("Globals");
            globals.AddComponent<ServiceLocator>();
            globals.AddComponent<AppManager>();
            var mixer = new AudioMixer("Master");
            // Five volume parameters are exposed, each starting at 0.
            foreach (var p in new[] { "MasterVolume", "SFXVolume", "MusicVolume", "VOVolume", "AudienceVolume" }) mixer.ExposeParameter(p, 0f);
            // The snapshot array keeps this order (Inactive, Active, Pause) when it is handed to
            // AudioManager.
            var snapshots = new[] { mixer.AddSnapshot("Inactive"), mixer.AddSnapshot("Active"), mixer.AddSnapshot("Pause") };
            // Add sets the named serialized fields on the new component, here the mixer and its
            // snapshots.
            Add<AudioManager>(globals, ("m_audioMixer", mixer), ("m_audioSnapShots", snapshots));
            Scenes.AddSessionManagers(globals);
            MenuScene.AddFrontEndRewards(globals);
            Resources.Register("Globals", globals);
        }

        /// <summary>Builds the shared round objects of a game scene with a timer of the given length.</summary>
        public static RoundParts Add(string gameName, float roundSeconds, int players = 1, params string[] sounds) => Add(gameName, roundSeconds, players, true, sounds);

        /// <summary>The same, with the end panel's two-player result (the winner by the players' scores) only where
        /// the game's own code reports each player's score.</summary>
        public static RoundParts Add(string gameName, float roundSeconds, int players, bool scoredResult, params string[] sounds)
        {
            // The shared groups are registered with 1f and the game's own with 1.5f. A name in
            // both lists is passed twice.
            SoundGroups(1f, SharedSounds);
            SoundGroups(1.5f, sounds);
            var parts = new RoundParts();
            var root = parts.Root = Obj("Round");

            // SceneCore comes first and takes the game name that the rest of the scene reports
            // under.
            Add<SceneCore>(Obj("SceneCore", root.transform), ("m_gameName", gameName));
            // Each wand is a plain child of the Tilt Five manager, set as that player's right-wand
            // aim point.
            var t5 = parts.TiltFive = Obj("Tilt Five", root.transform).AddComponent<TiltFiveManager2>();
            parts.Wands = new Transform[players];
            // Wands and allPlayerSettings are zero-based here. The players count must fit the
            // manager's settings entries, and 0 players leaves Wands empty.
            for (int p = 0; p < players; p++)
            {
                var wand = Obj("Wand " + (p + 1), t5.transform);
                t5.allPlayerSettings[p].rightWandSettings.aimPoint = wand;
                parts.Wands[p] = wand.transform;
            }
            // From 1.2 up and 1.2 back, pitched 40° down, the view meets the ground plane about
            // 1.2/tan40 − 1.2 ≈ 0.23 beyond the origin.
            var cam = Obj("Main Camera", root.transform, new Vector3(0, 1.2f, -1.2f));
            // The MainCamera tag lets Camera.main find this camera.
            cam.tag = "MainCamera";
            cam.transform.rotation = Quaternion.Euler(40, 0, 0);
            // The main camera is player one's glasses view, as the Tilt Five camera is.
            parts.Camera = t5.playerOneSettings.glassesSettings.headPoseCamera = cam.AddComponent<Camera>();
            // Here p runs from 1 to players and is cast straight to PlayerIndex. The enum value,
            // not a zero-based index, names the input's player.
            for (int p = 1; p <= players; p++)
                Add<Uno.InputManager>(Obj("InputManager " + p, root.transform), ("PlayerIndex", (PlayerIndex)p), ("ControllerIndex", ControllerIndex.Right));

            // The fade image starts opaque black, so the scene opens faded out.
            var fade = Obj("Fade", root.transform);
            var image = fade.AddComponent<Image>();
            image.color = Color.black;
            // FadeManager fades between opaque black and transparent black over 0.5 seconds.
            Add<FadeManager>(fade, ("blockingImage", image), ("fadedOutColor", Color.black), ("fadedInColor", new Color(0, 0, 0, 0)), ("fadeTimer", 0.5f));

            // Order matters: the score meter must exist before BuildEndPanel, and AddMultiglasses
            // runs last so it gets every filled part.
            parts.Instructions = BuildInstructions(root.transform);
            BuildCountdown(root.transform);
            parts.Timer = BuildTimer(root.transform, roundSeconds);
            BuildTimesUp(root.transform);
            parts.ScoreMeter = BuildScoreMeter(root.transform);
            parts.PointsTextPrefab = BuildPointsText();
            parts.PausePanel = BuildPause(root.transform);
            Obj("ExitGamePrematurely", root.transform).AddComponent<ExitGamePrematurely>();
            parts.EndPanel = BuildEndPanel(root.transform, parts.ScoreMeter);
            Scenes.AddMultiglasses(parts, scoredResult);
            return parts;
        }

        /// <summary>
        /// The instructions object starts inactive. Its controller rises from Hidden on
        /// DirectionsON, settles on the directions page and swaps pages on two triggers. Exit can
        /// be reached from any page.
        /// </summary>
        private static GameObject BuildInstructions(Transform parent)
        {
            var go = Obj("Instructions", parent, active: false);
            var c = new AnimatorControllerAsset("Instructions");
            c.AddState("Hidden", 1f, true);
            c.AddState("DirectionsIn", 1f);
            c.AddState("DirectionsIdle", 1f, true);
            c.AddState("DirectionsToControls", 0.5f);
            c.AddState("ControlsIdle", 1f, true);
            c.AddState("ControlsToDirections", 0.5f);
            // The exit clip fires DoneInstructions at its very end (0.5 of 0.5 seconds), before
            // the exit-time transition back to Hidden.
            c.AddState("Exit", Clip("InstructionsExit", 0.5f, Event(0.5f, "DoneInstructions")));
            c.AddTransition("Hidden", "DirectionsIn").When("DirectionsON");
            c.AddTransition("DirectionsIn", "DirectionsIdle", exitTime: 1f);
            c.AddTransition("DirectionsIdle", "DirectionsToControls").When("DirectionsToControls");
            c.AddTransition("DirectionsToControls", "ControlsIdle", exitTime: 1f);
            c.AddTransition("ControlsIdle", "ControlsToDirections").When("ControlsToDirections");
            c.AddTransition("ControlsToDirections", "DirectionsIdle", exitTime: 1f);
            // With no source state, the Exit trigger applies whichever state the controller is in.
            c.AddTransition(null, "Exit").When("Exit");
            c.AddTransition("Exit", "Hidden", exitTime: 1f);
            Animator(go, c);
            // The inset: the directions page and the controls page, back to back, that button 1 or the stick turns.
            var inset = Prefab("InstructionsInset");
            // Both pages start inactive. InstructionsInset gets them in order: directions at index
            // 0, controls at index 1.
            var pages = new[] { Obj("Directions", inset.transform, active: false), Obj("Controls", inset.transform, active: false) };
            pages[0].AddComponent<TextMeshPro>().text = "Directions";
            pages[1].AddComponent<TextMeshPro>().text = "Controls";
            Add<InstructionsInset>(inset, ("pages", pages));
            // The inset's location is the Instructions object itself.
            Add<Uno.Instructions>(go, ("m_instructionInsetLocation", go.transform), ("insetPrefab", inset));
            Obj("Text", go.transform).AddComponent<TextMeshPro>().text = "Pull the trigger to play";
            return go;
        }

        /// <summary>
        /// The TimerIn clip ends with a StartCountdown event. StartCountdown is also the name of
        /// the trigger that starts the Countdown controller.
        /// </summary>
        private static void BuildCountdown(Transform parent)
        {
            var timerAnims = Obj("TimerAnims", parent);
            var ct = new AnimatorControllerAsset("TimerAnims");
            ct.AddState("Idle", 1f, true);
            ct.AddState("TimerIn", Clip("TimerIn", 0.5f, Event(0.5f, "StartCountdown")));
            ct.AddState("Shown", 1f, true);
            ct.AddTransition("Idle", "TimerIn").When("Start");
            ct.AddTransition("TimerIn", "Shown", exitTime: 1f);
            Animator(timerAnims, ct);
            timerAnims.AddComponent<TimerAnims>();

            var countdown = Obj("Countdown", parent);
            var cc = new AnimatorControllerAsset("Countdown");
            cc.AddState("Idle", 1f, true);
            // The 4-second clip fires a number event and a particle event together at 0, 1, 2 and
            // 3 seconds (3, 2, 1, GO). DoneCountdown fires at 3.5, half a second after GO.
            cc.AddState("Countdown", Clip("Countdown", 4f,
                Event(0f, "Countdown3"), Event(0f, "Particles3"), Event(1f, "Countdown2"), Event(1f, "Particles2"),
                Event(2f, "Countdown1"), Event(2f, "Particles1"), Event(3f, "CountdownGO"), Event(3f, "ParticlesGO"), Event(3.5f, "DoneCountdown")));
            cc.AddTransition("Idle", "Countdown").When("StartCountdown");
            cc.AddTransition("Countdown", "Idle", exitTime: 1f);
            Animator(countdown, cc);
            // ParticleSystem.main is a struct that writes through to the system, so turning off
            // playOnAwake through a local copy works. The bursts wait for the countdown events.
            ParticleSystem Particles(string n) { var ps = Obj(n, countdown.transform).AddComponent<ParticleSystem>(); var main = ps.main; main.playOnAwake = false; return ps; }
            Add<CountdownHelper>(countdown, ("threeParticles", Particles("Three")), ("twoParticles", Particles("Two")),
                ("oneParticles", Particles("One")), ("goParticles", Particles("Go")));
        }

        /// <summary>
        /// The timer object carries both the clock text and a renderer whose texture offset is
        /// given a start of (0,0) and an end of (0.5,0).
        /// </summary>
        private static global::Timer BuildTimer(Transform parent, float seconds)
        {
            var go = Obj("Timer", parent);
            Animator(go, PulseController("Timer"));
            Obj("Clock", go.transform).AddComponent<TextMeshPro>();
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("Standard"));
            var data = new global::Timer.Data
            {
                // startOnActive is false, so the timer runs from the given seconds down to 0 only
                // once it is started, not when the object activates.
                startOnActive = false, startTime = seconds, endTime = 0f, countdownTime = 10f,
                textColor = Color.white, textPulseColor = Color.red, pulseTime = 0.5f, numDigits = 2, fontSize = 10f,
            };
            return Add<global::Timer>(go, ("m_data", data), ("m_renderer", renderer), ("m_startTextureOffset", Vector2.zero), ("m_endTextureOffset", new Vector2(0.5f, 0f)));
        }

        /// <summary>
        /// On TimeIsUp, the 2-second clip sounds at 0 and fires DoneAnim at 2, then holds in Done.
        /// Nothing leads back to Idle.
        /// </summary>
        private static void BuildTimesUp(Transform parent)
        {
            var go = Obj("TimesUp", parent);
            var c = new AnimatorControllerAsset("TimesUp");
            c.AddState("Idle", 1f, true);
            c.AddState("TimesUp", Clip("TimesUp", 2f, Event(0f, "TimesUpSound"), Event(2f, "DoneAnim")));
            c.AddState("Done", 1f, true);
            c.AddTransition("Idle", "TimesUp").When("TimeIsUp");
            c.AddTransition("TimesUp", "Done", exitTime: 1f);
            Animator(go, c);
            var time = Obj("Time", go.transform);
            time.AddComponent<TextMeshPro>().text = "TIME'S";
            var up = Obj("Up", go.transform);
            up.AddComponent<TextMeshPro>().text = "UP!";
            Add<TimesUpHelper>(go, ("timeGO", time), ("upGO", up));
        }

        private static ScoreMeter BuildScoreMeter(Transform parent)
        {
            // The meter is placed at (0.6, 0.3, 0.5) under the round root.
            var go = Obj("ScoreMeter", parent, new Vector3(0.6f, 0.3f, 0.5f));
            Animator(go, PulseController("ScoreMeter"));
            var digits = Obj("Score", go.transform).AddComponent<TextMeshPro>();
            var goalsGo = Obj("Goals", go.transform);
            var goals = goalsGo.AddComponent<ScoreMeterGoals>();
            // Goal i gets score stars[i] and reward i + 1; for example, Goal 2 needs 1500 and
            // gives reward 2.
            int[] stars = { 500, 1500, 3000 };
            for (int i = 0; i < stars.Length; i++)
            {
                var g = Obj("Goal " + (i + 1), goalsGo.transform);
                g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                var ribbonGo = Obj("Ribbon", g.transform);
                ribbonGo.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                var ribbon = ribbonGo.AddComponent<ScoreMeterRibbon>();
                var ps = Obj("Stars", g.transform).AddComponent<ParticleSystem>();
                var main = ps.main;
                // Star particles stay off until the goal triggers them.
                main.playOnAwake = false;
                // Every goal maps onto the same 0–1 meter range.
                Add<ScoreMeterGoal>(g, ("m_ribbon", ribbon), ("meterMin", 0f), ("meterMax", 1f), ("data", new ScoreMeterGoal.Data { score = stars[i], reward = i + 1 }));
            }
            return Add<ScoreMeter>(go, ("m_scoreMeterGoals", goals), ("m_digits", digits));
        }

        private static GameObject BuildPointsText()
        {
            // The points text is built with Prefab, not parented to the round, and is handed back
            // through PointsTextPrefab.
            var p = Prefab("PointsText");
            p.AddComponent<TextMeshPro>();
            Add<PointsText>(p, ("m_PositiveMaterial", new Material(Shader.Find("Standard")) { name = "Positive" }),
                ("m_NegativeMaterial", new Material(Shader.Find("Standard")) { name = "Negative" }),
                ("m_PositiveSound", "SFX_Points"), ("m_NegativeSound", "SFX_PointsNegative"),
                ("m_Offset", new Vector3(0, 0.1f, 0)), ("m_RiseTime", 0.5f), ("m_WaitTime", 0.3f), ("m_AbsorbTime", 0.4f),
                ("m_ComboWindow", 0.2f), ("playerIndex", PlayerIndex.One));
            return p;
        }

        /// <summary>
        /// Pause and end panels share this controller. They show on the same DirectionsON trigger
        /// name the instructions use, and can exit from any state back to Hidden.
        /// </summary>
        private static AnimatorControllerAsset PanelController(string name)
        {
            var c = new AnimatorControllerAsset(name);
            c.AddState("Hidden", 1f, true);
            c.AddState("Shown", 1f, true);
            c.AddState("Exit", 0.5f);
            c.AddTransition("Hidden", "Shown").When("DirectionsON");
            c.AddTransition(null, "Exit").When("Exit");
            c.AddTransition("Exit", "Hidden", exitTime: 1f);
            return c;
        }

        private static GameObject BuildPause(Transform parent)
        {
            var go = Obj("PauseGame", parent);
            // The panel starts inactive. Inside it, Paused is active and Reconnect starts hidden,
            // so PauseGame can pick which one to show.
            var panel = Obj("PausePanel", go.transform, active: false);
            var pause = Obj("Paused", panel.transform);
            pause.AddComponent<TextMeshPro>().text = "Paused: 1 resume, 2 main menu";
            var reconnect = Obj("Reconnect", panel.transform, active: false);
            reconnect.AddComponent<TextMeshPro>().text = "Reconnect your glasses and wand";
            var anim = Animator(Obj("PauseAnimator", go.transform), PanelController("Pause"));
            Add<PauseGame>(go, ("panel", panel), ("PauseSprite", pause), ("ReconnectSprite", reconnect), ("m_animator", anim));
            // The inactive panel is returned, not the PauseGame object.
            return panel;
        }

        private static GameObject BuildEndPanel(Transform parent, ScoreMeter meter)
        {
            var go = Obj("EndGamePanel", parent);
            // Like the pause, the prompt panel starts inactive and is what gets returned.
            var panel = Obj("EndPanel", go.transform, active: false);
            Obj("Prompt", panel.transform).AddComponent<TextMeshPro>().text = "1: play again   2: main menu";
            var submission = Obj("ScoreSubmission", go.transform, active: false);
            // ScoreSubmission gets the round's score meter as its sm field, tying the end panel to
            // the meter built just before.
            Add<ScoreSubmission>(submission, ("sm", meter));
            // Helper, SubmitText and HighScoreAnnounce are empty inactive objects. EndGamePanel
            // gets only their references.
            var helper = Obj("Helper", go.transform, active: false);
            var submitText = Obj("SubmitText", go.transform, active: false);
            var announce = Obj("HighScoreAnnounce", go.transform, active: false);
            var anim = Animator(Obj("EndAnimator", go.transform), PanelController("EndGame"));
            Add<EndGamePanel>(go, ("panel", panel), ("scoreSubmission", submission), ("helper", helper), ("submitText", submitText),
                ("highScoreAnnounce", announce), ("m_animator", anim));
            return panel;
        }
    }
}
