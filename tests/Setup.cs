// The engine stand-in is one static world: tests run one at a time, each from a fresh start.
using System;
using System.IO;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("PROGRAM_DATA_DIR", DataDir);
            EngineLoop.Reset();
            TiltFive.Host.Reset();
            ResetSignals();
            // The points pop-ups keep their combos, spawn timing and combo events in statics, which outlive a scene.
            foreach (var type in new[] { typeof(Uno.PointsText), typeof(Uno.PointsTextNew) })
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? System.Activator.CreateInstance(field.FieldType) : null);
            // The player count the lobby chose last is a static too: a test starts with one player.
            MultiglassesLobby.desiredPlayerCount = 1;
            // So do the Pong table's letters, ballpalooza and score multiplier.
            Score_Multiplier.AllLettersHit = 0;
            Pong_Player_Controls.BallPalooza = false;
            Uno.ScoreTarget.multiplier = 1;
            // And the reward pop-up's dialog type, open dialog and queue, which a test may end while rewards are shown.
            Uno.RewardPopUpUI.DialogType = Uno.RewardPopUpUI.eDialogType.Default;
            typeof(Uno.RewardPopUpUI).GetProperty("CellImageLoader").SetValue(null, null);
            var queue = typeof(Uno.RewardPopUpUI).GetField("s_InstantPopUps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            ((System.Collections.Generic.List<string>)queue.GetValue(null)).Clear();
            // The same random draws on every run.
            UnityEngine.Random.InitState(1);
            EngineLoop.Output = Output;
        }

        /// <summary>The signal bus is a process-wide singleton: a fresh start gets a new one.</summary>
        protected static void ResetSignals()
        {
            typeof(Uno.SignalManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Starts (or restarts) the program on the Sessions screen (or another), as a fresh run over the same data.</summary>
        protected static void Boot(string scene = Scenes.FrontEndScene)
        {
            EngineLoop.Reset();
            ResetSignals();
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(0.5f);
        }

        protected static void RunUntil(float time) { EngineLoop.RunFor(time - Time.time); }

        /// <summary>Player one's trigger held for the given time, then let go.</summary>
        protected static void Pull(float hold)
        {
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(hold);
            Host.SetTrigger(PlayerIndex.One, 0f);
        }

        /// <summary>A click of player one's trigger.</summary>
        protected static void Click()
        {
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.1f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(0.1f);
        }

        /// <summary>Player one's stick held for the given time, then centred and the given settle time run.</summary>
        protected static void Stick(float x, float y, float seconds, float settle = 0f)
        {
            Host.SetStick(PlayerIndex.One, new Vector2(x, y));
            EngineLoop.RunFor(seconds);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            if (settle > 0f) EngineLoop.RunFor(settle);
        }

        /// <summary>Player one's wand button pressed and let go.</summary>
        protected static void Press(TiltFive.Input.WandButton button)
        {
            Host.SetButton(PlayerIndex.One, button, true);
            EngineLoop.RunFor(0.1f);
            Host.SetButton(PlayerIndex.One, button, false);
            EngineLoop.RunFor(0.1f);
        }

        protected static void Key(KeyCode key)
        {
            UnityEngine.Input.SetKey(key, true);
            EngineLoop.RunFor(0.1f);
            UnityEngine.Input.SetKey(key, false);
            EngineLoop.RunFor(0.1f);
        }

        protected static int Count(string name)
        {
            int n = 0;
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.name == name) n++;
            return n;
        }

        /// <summary>A ball on the Pong table moving at the given velocity (with a trail, as the board's balls have).</summary>
        protected static GameObject Ball(Vector3 position, Vector3 velocity, bool trail = false)
        {
            var go = new GameObject("TestBall") { tag = "Ball" };
            go.transform.position = position;
            go.AddComponent<SphereCollider>().radius = 0.5f;
            var rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.velocity = velocity;
            go.AddComponent<global::Ball>();
            if (trail) go.AddComponent<TrailRenderer>();
            return go;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            EngineLoop.Output = Console.Out;
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
