// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin) and the legacy GUITexture/
// GUIText components (Unity engine). The frame loop calls OnGUI; what GUI's labels and buttons draw in the repaint is
// gathered (text and GUI.color) and printed when it changes; nothing is ever clicked.
// GUIStyle.CalcHeight/CalcSize estimate text size from the font size.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent("");
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public static GUIStyle none { get { return new GUIStyle(); } }
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }

        public GUIStyle() { }
        /// <summary>
        /// Only normal is copied here; hover and active stay fresh default states, unlike Unity's
        /// copy constructor, which gives a style identical to the other.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap; richText = other.richText;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        // Default GUI font: 13 px, about 7 px per character, 16 px per line.
        float Size { get { return fontSize > 0 ? fontSize : 13f; } }
        float CharWidth { get { return Size * 0.55f; } }
        public float lineHeight { get { return Mathf.Round(Size * 1.23f); } }

        /// <summary>
        /// Size comes from character counts and the font size rather than from real glyph widths as
        /// in Unity, so results are estimates.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            var lines = (content?.text ?? "").Split('\n');
            int longest = 0;
            foreach (var l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(fixedWidth > 0 ? fixedWidth : longest * CharWidth, fixedHeight > 0 ? fixedHeight : lines.Length * lineHeight);
        }

        /// <summary>Height of the content's lines, wrapped to width when wordWrap is on.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) return fixedHeight;
            // Wrapping here counts characters, not words as Unity does: at the default 13 px a
            // width of 100 gives (int)(100 / 7.15) = 13 characters per line, so a 30-character
            // line counts as 3 lines, or 48 px.
            int perLine = Math.Max(1, (int)(width / CharWidth));
            int count = 0;
            foreach (var l in (content?.text ?? "").Split('\n'))
                count += wordWrap ? Math.Max(1, (l.Length + perLine - 1) / perLine) : 1;
            return count * lineHeight;
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label", wordWrap = true, normal = new GUIStyleState { textColor = new Color(0.9f, 0.9f, 0.9f, 1f) } };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea", wordWrap = true };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
    }

    /// <summary>Immediate-mode GUI: what is drawn in a repaint is gathered for printing; nothing is ever pressed.</summary>
    public class GUI
    {
        /// <summary>What the running OnGUI has drawn in this repaint (null outside a repaint).</summary>
        internal static System.Collections.Generic.List<string> s_Drawn;

        static readonly (Color color, string name)[] s_ColorNames = { (Color.white, "white"), (Color.gray, "gray"), (Color.yellow, "yellow"), (Color.red, "red"), (Color.magenta, "magenta") };

        static void Draw(string kind, string text)
        {
            if (s_Drawn == null) return;
            string tint = Array.Find(s_ColorNames, n => n.color == color).name ?? color.ToString();
            s_Drawn.Add(kind + " \"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\" " + tint);
        }

        static GUISkin s_Skin;
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        /// <summary>
        /// Position is ignored and nothing is drawn, unlike Unity; the text is only recorded when a
        /// repaint is gathering.
        /// </summary>
        public static void Label(Rect position, string text) { Draw("label", text); }
        public static void Label(Rect position, GUIContent content) { Draw("label", content?.text); }
        /// <summary>
        /// Always returns false, where Unity returns true in the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { Draw("button", text); return false; }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public class GUILayout
    {
        /// <summary>
        /// GUILayout labels, boxes and spaces do nothing at all, unlike Unity and unlike GUI.Label
        /// here, whose text is recorded.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        /// <summary>
        /// Returns value unchanged, so the toggle never flips as Unity's does when clicked.
        /// </summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption("MinWidth", w); }
        public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption("MaxWidth", w); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1 : 0); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1 : 0); }
    }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
        public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
        public bool HitTest(Vector3 screenPosition, Camera camera)
        {
            if (!isActiveAndEnabled) return false;
            var p = transform.position;
            var r = pixelInset;
            float x = p.x * Screen.width + r.x, y = p.y * Screen.height + r.y;
            return screenPosition.x >= x && screenPosition.x < x + r.width && screenPosition.y >= y && screenPosition.y < y + r.height;
        }
    }
}
