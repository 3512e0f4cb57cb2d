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
        [SerializeField] protected float m_fontSizeMin = 18f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected FontWeight m_fontWeight = FontWeight.Regular;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_isRightToLeft;
        [SerializeField] protected float m_characterSpacing, m_wordSpacing, m_lineSpacing, m_paragraphSpacing;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected int m_maxVisibleCharacters = 99999, m_maxVisibleWords = 99999, m_maxVisibleLines = 99999;
        [SerializeField] protected int m_firstVisibleCharacter;
        [SerializeField] protected int m_pageToDisplay = 1;
        [SerializeField] protected Color32 m_faceColor = new Color32(255, 255, 255, 255);
        [SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected float m_outlineWidth;
        [SerializeField] protected bool m_enableVertexGradient;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient(Color.white);
        [SerializeField] protected bool m_overrideHtmlColors;
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;
        [SerializeField] protected bool m_isOrthographic;
        [SerializeField] protected bool m_parseCtrlCharacters = true;
        [NonSerialized] protected TMP_TextInfo m_textInfo;

        // ---- text ----
        public virtual string text
        {
            get => m_text;
            set => ApplyText(value);
        }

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
        public void SetCharArray(char[] sourceText) => SetText(sourceText);
        public void SetCharArray(char[] sourceText, int start, int length) => SetText(sourceText, start, length);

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
            m_textInfo.lineCount = visible.Length == 0 ? 0 : visible.Split('\n').Length;
            foreach (char ch in visible) if (ch == ' ') m_textInfo.spaceCount++;
            m_textInfo.wordCount = visible.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public TMP_TextInfo textInfo { get { if (m_textInfo == null) UpdateTextInfo(); return m_textInfo; } }
        public TMP_TextInfo GetTextInfo(string text) { var saved = m_text; m_text = text ?? ""; UpdateTextInfo(); var info = m_textInfo; m_textInfo = null; m_text = saved; return info; }

        // ---- style ----
        public override Color color { get => base.color; set { base.color = value; havePropertiesChanged = true; } }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; havePropertiesChanged = true; } }
        public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public TMP_FontAsset font { get => m_fontAsset; set { m_fontAsset = value; if (value != null && value.material != null) m_sharedMaterial = value.material; havePropertiesChanged = true; } }
        public virtual Material fontSharedMaterial { get => m_sharedMaterial; set { m_sharedMaterial = value; m_fontMaterial = null; havePropertiesChanged = true; } }
        public Material[] fontSharedMaterials { get => new[] { fontSharedMaterial }; set => fontSharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        /// <summary>The per-object material; when none was assigned it is the shared one.</summary>
        public virtual Material fontMaterial { get => m_fontMaterial != null ? m_fontMaterial : m_sharedMaterial; set { m_fontMaterial = value; havePropertiesChanged = true; } }
        public Material[] fontMaterials { get => new[] { fontMaterial }; set => fontMaterial = value != null && value.Length > 0 ? value[0] : null; }
        public override Material material { get => fontMaterial; set => fontMaterial = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public FontWeight fontWeight { get => m_fontWeight; set => m_fontWeight = value; }
        public bool isUsingBold => (m_fontStyle & FontStyles.Bold) != 0;
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public HorizontalAlignmentOptions horizontalAlignment { get => (HorizontalAlignmentOptions)((int)m_textAlignment & 0xFF); set => m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF00) | (int)value); }
        public VerticalAlignmentOptions verticalAlignment { get => (VerticalAlignmentOptions)((int)m_textAlignment & 0xFF00); set => m_textAlignment = (TextAlignmentOptions)(((int)m_textAlignment & 0xFF) | (int)value); }
        public bool enableWordWrapping { get => m_enableWordWrapping; set => m_enableWordWrapping = value; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        public bool richText { get => m_isRichText; set { m_isRichText = value; UpdateTextInfo(); } }
        public bool isRightToLeftText { get => m_isRightToLeft; set => m_isRightToLeft = value; }
        public float characterSpacing { get => m_characterSpacing; set => m_characterSpacing = value; }
        public float wordSpacing { get => m_wordSpacing; set => m_wordSpacing = value; }
        public float lineSpacing { get => m_lineSpacing; set => m_lineSpacing = value; }
        public float paragraphSpacing { get => m_paragraphSpacing; set => m_paragraphSpacing = value; }
        public virtual Vector4 margin { get => m_margin; set => m_margin = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public int maxVisibleWords { get => m_maxVisibleWords; set => m_maxVisibleWords = value; }
        public int maxVisibleLines { get => m_maxVisibleLines; set => m_maxVisibleLines = value; }
        public int firstVisibleCharacter { get => m_firstVisibleCharacter; set => m_firstVisibleCharacter = value; }
        public int pageToDisplay { get => m_pageToDisplay; set => m_pageToDisplay = value; }
        public Color32 faceColor { get => m_faceColor; set => m_faceColor = value; }
        public Color32 outlineColor { get => m_outlineColor; set => m_outlineColor = value; }
        public float outlineWidth { get => m_outlineWidth; set => m_outlineWidth = value; }
        public bool enableVertexGradient { get => m_enableVertexGradient; set => m_enableVertexGradient = value; }
        public VertexGradient colorGradient { get => m_fontColorGradient; set => m_fontColorGradient = value; }
        public bool overrideColorTags { get => m_overrideHtmlColors; set => m_overrideHtmlColors = value; }
        public TMP_SpriteAsset spriteAsset { get => m_spriteAsset; set => m_spriteAsset = value; }
        public bool isOrthographic { get => m_isOrthographic; set => m_isOrthographic = value; }
        public bool parseCtrlCharacters { get => m_parseCtrlCharacters; set => m_parseCtrlCharacters = value; }
        public bool autoSizeTextContainer { get; set; }
        public bool havePropertiesChanged { get; set; }
        public bool isTextTruncated => false;
        public bool isTextOverflowing => false;
        public int firstOverflowCharacterIndex => -1;
        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;

        // ---- layout (estimates) ----
        Vector2 Estimate => UITextOutput.Estimate(m_isRichText ? UITextOutput.StripTags(m_text) : m_text, m_fontSize, 1f + m_lineSpacing / 100f);
        public virtual float preferredWidth => Estimate.x + m_margin.x + m_margin.z;
        public virtual float preferredHeight => Estimate.y + m_margin.y + m_margin.w;
        public virtual float renderedWidth => Estimate.x;
        public virtual float renderedHeight => Estimate.y;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string text) => UITextOutput.Estimate(text, m_fontSize, 1f + m_lineSpacing / 100f);
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues();
        public Vector2 GetRenderedValues() => Estimate;
        public Bounds bounds
        {
            get
            {
                Vector2 size = Estimate;
                return new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
            }
        }
        public Bounds textBounds => bounds;

        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { havePropertiesChanged = false; UpdateTextInfo(); }
        public virtual void UpdateMeshPadding() { }
        public virtual void UpdateVertexData() { }
        public virtual void ClearMesh() { }
        public void ComputeMarginSize() { }
    }

    /// <summary>The 3D (MeshRenderer) variant of the label.</summary>
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Renderer renderer => GetComponent<Renderer>();
    }

    /// <summary>The UI (Canvas) variant of the label.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
