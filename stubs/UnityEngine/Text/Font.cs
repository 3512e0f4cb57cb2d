// Stand-in for UnityEngine.Font (Unity's font asset): a named font with a size; no glyphs are held.
using System;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public int fontSize { get; set; } = 16;
        public bool dynamic { get; set; } = true;
        public int ascent { get { return (int)(fontSize * 0.8f); } }
        public int lineHeight { get { return (int)(fontSize * 1.2f); } }
        public string[] fontNames { get; set; } = new string[0];
        public Material material { get; set; }

        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) { return new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "") { fontSize = size, fontNames = fontnames ?? new string[0] }; }
        public static string[] GetOSInstalledFontNames() { return new string[0]; }
    }
}
