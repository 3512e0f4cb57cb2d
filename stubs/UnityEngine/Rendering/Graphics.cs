// Stand-in for UnityEngine.Graphics, GL and Gizmos (Unity engine): nothing is drawn; Blit carries the source's
// pixels/clear color into the destination; GL and Gizmos keep only their state (color, matrix).
using System;

namespace UnityEngine
{
    public sealed class Graphics
    {
        /// <summary>Copies what a texture holds into the destination (render textures only hold a clear color).</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest == null) return;
            if (source is RenderTexture rt) dest.clearColor = rt.clearColor;
            else if (source is Texture2D t && t.width > 0 && t.height > 0) dest.clearColor = t.GetPixel(0, 0);
        }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Blit(source, dest); }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
    }

    public sealed class GL
    {
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Viewport(Rect pixelRect) { }
        public static void Flush() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null) RenderTexture.active.clearColor = backgroundColor;
        }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = UnityEngine.Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Ray r) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
