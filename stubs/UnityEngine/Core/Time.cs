// Stand-in for UnityEngine.Time (Unity engine): the clocks of the simulated frame loop.
namespace UnityEngine
{
    public static partial class Time
    {
        private static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta, s_FixedTime, s_LevelLoadTime;
        private static bool s_InFixed;

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// In this stub the value is the sum of simulated frame steps, the same as unscaledTime, so
        /// it does not advance within a frame. In Unity it is real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = s_FixedTime = s_LevelLoadTime = 0f;
            s_InFixed = false;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            s_UnscaledDelta = unscaled;
            s_Unscaled += unscaled;
            s_Delta = System.Math.Min(unscaled, maximumDeltaTime) * timeScale;
            s_Time += s_Delta;
        }

        internal static void BeginFixed() { s_FixedTime += fixedDeltaTime; s_InFixed = true; }
        internal static void EndFixed() { s_InFixed = false; }
        internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }
    }
}
