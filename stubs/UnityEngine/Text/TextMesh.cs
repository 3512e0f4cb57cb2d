// Stand-in for UnityEngine.TextMesh (Unity's 3D text component): keeps the text and its style; each change of the
// text is printed as `text <objectname>: <text>` through EngineLoop.Print (newlines shown as \n). Nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        public Font font;
        public int fontSize;
        public float lineSpacing = 1f;
        public bool richText = true;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                EngineLoop.PrintText(this, v);
            }
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
