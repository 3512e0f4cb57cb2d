// Stand-in for UnityEngine.Screen, Cursor and Display (Unity engine): a 1920x1080 full-screen display whose settings
// (resolution, orientation, cursor visibility) are kept as set.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public sealed class Screen
    {
        static int s_Width = 1920, s_Height = 1080;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed); }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        /// <summary>
        /// This ignores the mode and clamps each size to at least 1, and the new size shows at
        /// once, unlike Unity, which applies it after the current frame and also sets the
        /// full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode mode) { s_Width = Math.Max(1, width); s_Height = Math.Max(1, height); }
        public static void SetResolution(int width, int height, FullScreenMode mode, int preferredRefreshRate) { SetResolution(width, height, mode); }
    }

    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class Display
    {
        static readonly Display s_Main = new Display();
        public static Display main { get { return s_Main; } }
        public static Display[] displays { get { return new[] { s_Main }; } }
        public bool active { get { return true; } }
        public void Activate() { }
    }
}
