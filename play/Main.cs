// The start: does Unity's part for one scene. `dotnet run --project play -- <Scene> [input-file]` builds the
// named scene, runs the frame loop at 60 frames a second of simulated time, feeds the input file to the
// stand-in devices, and prints what a player would see.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Play
{
    public static class Start
    {
        public static int Main(string[] args)
        {
            Scenes.RegisterAll();
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: play <Scene> [input-file]; scenes: " + string.Join(", ", SceneManager.BuilderNames));
                return 2;
            }
            if (!SceneManager.HasBuilder(args[0]))
            {
                Console.Error.WriteLine("unknown scene '" + args[0] + "'; scenes: " + string.Join(", ", SceneManager.BuilderNames));
                return 2;
            }
            InputScript script;
            try { script = args.Length > 1 ? InputScript.Parse(File.ReadAllLines(args[1])) : new InputScript(); }
            catch (IOException e) { Console.Error.WriteLine("cannot read input file: " + e.Message); return 2; }
            foreach (var problem in script.Problems) Console.Error.WriteLine(problem);
            Run(args[0], script, Console.Out);
            return 0;
        }

        /// <summary>As the program's first scene does: a scene core sets up the globals (the managers) before any
        /// game scene starts, so a game scene started directly finds them as it does after the front end.</summary>
        public static void Boot()
        {
            bool ready = false;
            Action onReady = () => ready = true;
            Uno.SignalManager.Instance.SubscribeToSignal("GlobalsInitialized", onReady);
            SceneManager.LoadNow("Boot");
            for (int i = 0; i < 600 && !ready; i++) EngineLoop.Step();
            Uno.SignalManager.Instance.UnsubscribeToSignal("GlobalsInitialized", onReady);
        }

        /// <summary>Builds the scene and runs frames, applying each input command before the frame at its time.</summary>
        public static void Run(string scene, InputScript script, TextWriter output)
        {
            EngineLoop.Reset();
            TiltFive.Host.Reset();
            Scenes.RegisterAll();
            EngineLoop.Output = output;
            Boot();
            SceneManager.LoadNow(scene);
            float end = script.EndTime;
            int next = 0;
            while (!EngineLoop.QuitRequested && Time.unscaledTime < end - 1e-4f)
            {
                float frameTime = Time.unscaledTime + 1f / EngineLoop.FramesPerSecond;
                while (next < script.Commands.Count && script.Commands[next].Time <= frameTime + 1e-4f)
                    script.Commands[next++].Apply(output);
                if (EngineLoop.QuitRequested) break;
                EngineLoop.Step();
            }
        }
    }
}
