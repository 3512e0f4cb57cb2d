// Stand-in for UnityEngine.Application (Unity engine): paths (persistent data under a folder that the
// PROGRAM_DATA_DIR environment variable may point anywhere), platform facts, Quit, and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, Switch = 32 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        private static LogCallback s_Legacy;

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PROGRAM_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always WindowsPlayer in this stub, whatever system it runs on, unlike Unity, which
        /// reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() { Quit(0); }

        /// <summary>
        /// exitCode is ignored in this stub, unlike Unity, where a desktop player exits the process
        /// with that code; here the quitting event is raised and a flag is set instead.
        /// </summary>
        public static void Quit(int exitCode)
        {
            EngineLoop.Print("application quit");
            quitting?.Invoke();
            EngineLoop.QuitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler) { s_Legacy = handler; }

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            logMessageReceived?.Invoke(condition, stack, type);
            s_Legacy?.Invoke(condition, stack, type);
        }
    }
}
