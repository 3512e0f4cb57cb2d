// Stand-in for TMPro.TMP_Text, TextMeshPro and TextMeshProUGUI (TextMesh Pro labels): keep the text and its
// style settings; each change of the text is printed as `text <objectname>: <text>` through EngineLoop.Print
// (newlines shown as \n). SetText(format, args) fills {n} / {n:d} (d = decimal places) placeholders.
// textInfo counts characters/lines/words; preferred sizes are estimates (no glyphs are measured).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount, spriteCount, spaceCount, wordCount, linkCount, lineCount, pageCount = 1, materialCount = 1;
        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
        public void Clear() { characterCount = spriteCount = spaceCount = wordCount = linkCount = lineCount = 0; pageCount = 1; }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [NonSerialized] protected Material m_fontMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected float m_lineSpacing;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);
        [NonSerialized] protected TMP_TextInfo m_textInfo;

        // ---- text ----
        public virtual string text
        {
            get => m_text;
            set => ApplyText(value);
        }

        /// <summary>
        /// TextMesh Pro fills textInfo when it builds the mesh, but this stub recounts it at once
        /// on each change. A null value becomes the empty string. Setting the same string again
        /// returns early and prints nothing.
        /// </summary>
        void ApplyText(string value)
        {
            string v = value ?? string.Empty;
            if (m_text == v) return;
            m_text = v;
            havePropertiesChanged = true;
            UpdateTextInfo();
            UITextOutput.Print(this, v);
        }

        public void SetText(string sourceText) => ApplyText(sourceText);
        public void SetText(string sourceText, bool syncTextInputBox) => ApplyText(sourceText);
        public void SetText(string sourceText, float arg0) => ApplyText(Format(sourceText, arg0));
        public void SetText(string sourceText, float arg0, float arg1) => ApplyText(Format(sourceText, arg0, arg1));
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => ApplyText(Format(sourceText, arg0, arg1, arg2));
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3) => ApplyText(Format(sourceText, arg0, arg1, arg2, arg3));
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4) => ApplyText(Format(sourceText, arg0, arg1, arg2, arg3, arg4));
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5) => ApplyText(Format(sourceText, arg0, arg1, arg2, arg3, arg4, arg5));
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5, float arg6) => ApplyText(Format(sourceText, arg0, arg1, arg2, arg3, arg4, arg5, arg6));
        public void SetText(string sourceText, float arg0, float arg1, float arg2, float arg3, float arg4, float arg5, float arg6, float arg7) => ApplyText(Format(sourceText, arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7));
        public void SetText(StringBuilder sourceText) => ApplyText(sourceText?.ToString());
        public void SetText(char[] sourceText) => ApplyText(sourceText == null ? null : new string(sourceText));
        public void SetText(char[] sourceText, int start, int length) => ApplyText(sourceText == null ? null : new string(sourceText, start, length));

        /// <summary>{n} prints argument n; {n:d} prints it with d decimal places; other specs are .NET formats.</summary>
        public static string Format(string source, params float[] args)
        {
            if (string.IsNullOrEmpty(source)) return source;
            var sb = new StringBuilder(source.Length + 8);
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                int close = c == '{' ? source.IndexOf('}', i + 1) : -1;
                if (close < 0) { sb.Append(c); continue; }
                string inner = source.Substring(i + 1, close - i - 1);
                string idx = inner, spec = null;
                int colon = inner.IndexOf(':');
                if (colon >= 0) { idx = inner.Substring(0, colon); spec = inner.Substring(colon + 1); }
                if (!int.TryParse(idx, NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n >= args.Length) { sb.Append(c); continue; }
                float v = args[n];
                if (string.IsNullOrEmpty(spec)) sb.Append(v.ToString(CultureInfo.InvariantCulture));
                else if (int.TryParse(spec, NumberStyles.None, CultureInfo.InvariantCulture, out int decimals)) sb.Append(v.ToString("F" + decimals, CultureInfo.InvariantCulture));
                else sb.Append(v.ToString(spec, CultureInfo.InvariantCulture));
                i = close;
            }
            return sb.ToString();
        }

        void UpdateTextInfo()
        {
            if (m_textInfo == null) m_textInfo = new TMP_TextInfo(this);
            m_textInfo.Clear();
            string visible = m_isRichText ? UITextOutput.StripTags(m_text) : m_text;
            m_textInfo.characterCount = visible.Length;
            // Lines are counted only at '\n' breaks, so word wrapping never adds lines here,
            // unlike TextMesh Pro, whose lineCount includes wrapped lines. Empty text gives 0 and
            // "a\nb" gives 2.
            m_textInfo.lineCount = visible.Length == 0 ? 0 : visible.Split('\n').Length;
            foreach (char ch in visible) if (ch == ' ') m_textInfo.spaceCount++;
            m_textInfo.wordCount = visible.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public TMP_TextInfo textInfo { get { if (m_textInfo == null) UpdateTextInfo(); return m_textInfo; } }

        // ---- style ----
        public override Color color { get => base.color; set { base.color = value; havePropertiesChanged = true; } }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; havePropertiesChanged = true; } }
        public TMP_FontAsset font { get => m_fontAsset; set { m_fontAsset = value; if (value != null && value.material != null) m_sharedMaterial = value.material; havePropertiesChanged = true; } }
        /// <summary>The per-object material; when none was assigned it is the shared one.</summary>
        public virtual Material fontMaterial { get => m_fontMaterial != null ? m_fontMaterial : m_sharedMaterial; set { m_fontMaterial = value; havePropertiesChanged = true; } }
        public override Material material { get => fontMaterial; set => fontMaterial = value; }
        /// <summary>
        /// The alignment, line spacing, margin and gradient setters here only store the value and
        /// leave havePropertiesChanged unset, while TextMesh Pro marks the text for a rebuild.
        /// </summary>
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public bool richText { get => m_isRichText; set { m_isRichText = value; UpdateTextInfo(); } }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
        public virtual Vector4 margin { get => m_margin; set => m_margin = value; }
        public VertexGradient colorGradient { get => m_fontColorGradient; set => m_fontColorGradient = value; }
        public bool havePropertiesChanged { get; set; }
        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;

        // ---- layout (estimates) ----
        Vector2 Estimate => UITextOutput.Estimate(m_isRichText ? UITextOutput.StripTags(m_text) : m_text, m_fontSize, 1f + m_lineSpacing / 100f);
        public virtual float preferredWidth => Estimate.x + m_margin.x + m_margin.z;
        public virtual float preferredHeight => Estimate.y + m_margin.y + m_margin.w;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string text) => UITextOutput.Estimate(text, m_fontSize, 1f + m_lineSpacing / 100f);
        /// <summary>
        /// Width and height are ignored here. In TextMesh Pro they constrain the layout, so a
        /// narrow width can raise the preferred height.
        /// </summary>
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues();
        public Bounds bounds
        {
            get
            {
                // This stub gives estimated bounds centred on the origin, whereas TextMesh Pro
                // takes bounds from the generated mesh, so there they follow alignment.
                Vector2 size = Estimate;
                return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
            }
        }
    }

    /// <summary>The 3D (MeshRenderer) variant of the label.</summary>
    public class TextMeshPro : TMP_Text
    {
        public Renderer renderer => GetComponent<Renderer>();
    }

    /// <summary>The UI (Canvas) variant of the label.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
