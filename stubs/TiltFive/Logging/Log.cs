// Stand-in for TiltFive.Logging.Log (the Tilt Five SDK's logger): forwards to Debug.Log/LogWarning/LogError.
using UnityEngine;

namespace TiltFive.Logging
{
    public static class Log
    {
        public static void Info(string format, params object[] args) => Debug.Log(Format(format, args));
        public static void Warn(string format, params object[] args) => Debug.LogWarning(Format(format, args));
        public static void Error(string format, params object[] args) => Debug.LogError(Format(format, args));

        static string Format(string format, object[] args) =>
            args == null || args.Length == 0 ? format : string.Format(format, args);
    }
}
