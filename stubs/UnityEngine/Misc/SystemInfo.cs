// Stand-in for UnityEngine.SystemInfo (Unity engine): facts about this machine, read from the .NET runtime.
using System;

namespace UnityEngine
{
    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

    public sealed class SystemInfo
    {
        /// <summary>A stable id for this machine (a hash of its name), as Unity's is stable per device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                uint h = 2166136261;
                foreach (char c in Environment.MachineName) { h ^= c; h *= 16777619; }
                return h.ToString("x8") + "0000000000000000000000000000000";
            }
        }

        public static OperatingSystemFamily operatingSystemFamily
        {
            get
            {
                if (OperatingSystem.IsWindows()) return OperatingSystemFamily.Windows;
                if (OperatingSystem.IsLinux()) return OperatingSystemFamily.Linux;
                if (OperatingSystem.IsMacOS()) return OperatingSystemFamily.MacOSX;
                return OperatingSystemFamily.Other;
            }
        }
    }
}
