// The engine stand-in is one static world: tests run one at a time, each from a fresh start.
using System;
using System.IO;
using UnityEngine;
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
            // The signal bus is a process-wide singleton: each test starts with a new one.
            typeof(Uno.SignalManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // The points pop-ups keep their combos, spawn timing and combo events in statics, which outlive a scene.
            foreach (var type in new[] { typeof(Uno.PointsText), typeof(Uno.PointsTextNew) })
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? System.Activator.CreateInstance(field.FieldType) : null);
            // The player count the lobby chose last is a static too: a test starts with one player.
            MultiglassesLobby.desiredPlayerCount = 1;
            // The same random draws on every run.
            UnityEngine.Random.InitState(1);
            EngineLoop.Output = Output;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            EngineLoop.Output = Console.Out;
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
