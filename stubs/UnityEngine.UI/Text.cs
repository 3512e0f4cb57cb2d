// Stand-in for UnityEngine.UI.Text (legacy UI label): keeps the text and font settings; each change of the
// text is printed as `text <objectname>: <text>` through EngineLoop.Print (newlines shown as \n).
// preferredWidth/Height are estimated from the character count and font size (no glyphs are measured).
using UnityEngine;

namespace UnityEngine.UI
{
    internal static class UITextOutput
    {
        public static void Print(Component c, string text)
            => EngineLoop.PrintText(c, text);

        /// <summary>Rough layout size: ~0.55 em per character on the longest line, 1.2 em per line.</summary>
        public static Vector2 Estimate(string text, float fontSize, float lineSpacing)
        {
            if (string.IsNullOrEmpty(text)) return Vector2.zero;
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (var l in lines) longest = Mathf.Max(longest, StripTags(l).Length);
            return new Vector2(longest * fontSize * 0.55f, lines.Length * fontSize * 1.2f * lineSpacing);
        }

        public static string StripTags(string s)
        {
            if (s.IndexOf('<') < 0) return s;
            var sb = new System.Text.StringBuilder();
            bool inTag = false;
            foreach (char ch in s)
            {
                if (ch == '<') inTag = true;
                else if (ch == '>' && inTag) inTag = false;
                else if (!inTag) sb.Append(ch);
            }
            return sb.ToString();
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get => m_Text;
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v) return;
                m_Text = v;
                SetVerticesDirty();
                UITextOutput.Print(this, v);
            }
        }

        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public override Texture mainTexture => null;

        string Visible => m_RichText ? UITextOutput.StripTags(m_Text) : m_Text;
        public virtual float preferredWidth => UITextOutput.Estimate(Visible, m_FontSize, m_LineSpacing).x;
        public virtual float preferredHeight => UITextOutput.Estimate(Visible, m_FontSize, m_LineSpacing).y;
        public float pixelsPerUnit => 1f;
    }
}
