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
        public int lineHeight { get { return (int)(fontSize * 1.2f); } }
        public Material material { get; set; }
    }
}
