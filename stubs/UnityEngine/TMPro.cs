// Stand-in for TextMesh Pro: text components that hold their text, colour and settings, count
// the characters and lines of the text the way TMP's text info does (rich text tags left out),
// and show only maxVisibleCharacters of it. Fonts and materials are blank assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520, Flush = 528,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196,
        Converted = 65535
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public enum TextRenderFlags { DontRender = 0, Render = 255 }

    public class TMP_Asset : ScriptableObject
    {
        public Material material { get; set; }
    }

    public class TMP_FontAsset : TMP_Asset
    {
        public TMP_FontAsset() { material = new Material { name = "TMP_FontAsset Material" }; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int lineNumber;
        public bool isVisible;
        public Color32 color;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int spaceCount;
        public int wordCount;
        public int lineCount;
        public int pageCount = 1;
        public int linkCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex Tag = new Regex(@"<(/?[a-zA-Z#][^<>]*|/)>");
        private string value = string.Empty;
        private readonly TMP_TextInfo info = new TMP_TextInfo();
        private bool parsed;
        private static readonly HashSet<TMP_Text> changed = new HashSet<TMP_Text>();

        /// <summary>As TMP does on the canvas rebuild, the text info of each active text whose text changed is brought up to date once a frame.</summary>
        static TMP_Text()
        {
            Engine.WillRenderCanvases += () =>
            {
                foreach (TMP_Text t in changed.ToArray())
                {
                    if (t != null && !t.isActiveAndEnabled) continue;
                    changed.Remove(t);
                    if (t != null) t.Parse();
                }
            };
            Engine.ResetHooks += () => changed.Clear();
        }

        public virtual string text
        {
            get { return value; }
            set { this.value = value ?? string.Empty; parsed = false; changed.Add(this); }
        }

        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get { return fontSharedMaterial; } set { fontSharedMaterial = value; } }
        public float fontSize { get; set; } = 36f;
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }
        public bool richText { get; set; } = true;
        public float lineSpacing { get; set; }
        public float characterSpacing { get; set; }
        public float wordSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public Vector4 margin { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public int maxVisibleWords { get; set; } = 99999;
        public int firstVisibleCharacter { get; set; }
        public int pageToDisplay { get; set; } = 1;
        public bool isRightToLeftText { get; set; }
        public bool enableKerning { get; set; } = true;
        public bool extraPadding { get; set; }
        public bool useMaxVisibleDescender { get; set; } = true;
        public bool havePropertiesChanged { get; set; }
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public float outlineWidth { get; set; }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        /// <summary>One object for the component's life, brought up to date with the text, as TMP keeps it.</summary>
        public TMP_TextInfo textInfo { get { Parse(); return info; } }

        private void Parse()
        {
            if (!parsed) Analyse(info);
            parsed = true;
        }
        public float preferredWidth { get { return GetPreferredValues().x; } }
        public float preferredHeight { get { return GetPreferredValues().y; } }
        public Bounds textBounds { get { Vector2 p = GetPreferredValues(); return new Bounds(Vector3.zero, new Vector3(p.x, p.y, 0)); } }
        public bool isTextOverflowing { get { return false; } }

        /// <summary>The text with TMP's rich text tags taken out.</summary>
        public string GetParsedText() { return richText ? Tag.Replace(value, string.Empty) : value; }

        /// <summary>The characters of the parsed text that maxVisibleCharacters lets show.</summary>
        public string visibleText
        {
            get
            {
                string parsed = GetParsedText();
                int n = Mathf.Clamp(maxVisibleCharacters, 0, parsed.Length);
                return parsed.Substring(Mathf.Min(firstVisibleCharacter, n), n - Mathf.Min(firstVisibleCharacter, n));
            }
        }

        private void Analyse(TMP_TextInfo t)
        {
            string parsed = GetParsedText();
            t.characterCount = parsed.Length;
            t.spaceCount = 0;
            t.characterInfo = new TMP_CharacterInfo[parsed.Length];
            int line = 0;
            List<TMP_LineInfo> lines = new List<TMP_LineInfo> { new TMP_LineInfo() };
            for (int i = 0; i < parsed.Length; i++)
            {
                char c = parsed[i];
                t.characterInfo[i] = new TMP_CharacterInfo { character = c, index = i, lineNumber = line, isVisible = !char.IsWhiteSpace(c), color = color };
                TMP_LineInfo li = lines[line];
                if (li.characterCount == 0) li.firstCharacterIndex = i;
                li.characterCount++;
                li.lastCharacterIndex = i;
                lines[line] = li;
                if (c == ' ') t.spaceCount++;
                if (c == '\n') { line++; lines.Add(new TMP_LineInfo { firstCharacterIndex = i + 1 }); }
            }
            t.lineCount = parsed.Length == 0 ? 0 : line + 1;
            t.lineInfo = lines.ToArray();
            t.wordCount = parsed.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public void ForceMeshUpdate() { parsed = false; }
        public void ForceMeshUpdate(bool ignoreActiveState) { parsed = false; }
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing) { parsed = false; }
        public TMP_TextInfo GetTextInfo(string text) { this.text = text; return textInfo; }
        public void SetText(string text) { this.text = text; }
        public void SetText(string text, float arg0) { this.text = text.Replace("{0}", arg0.ToString()); }
        public void SetText(StringBuilder text) { this.text = text.ToString(); }
        public void UpdateMeshPadding() { }
        public void UpdateVertexData() { }
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }

        /// <summary>A measure in font units: the longest line's characters by the size, the lines by the size.</summary>
        public Vector2 GetPreferredValues()
        {
            string[] lines = GetParsedText().Split('\n');
            return new Vector2(lines.Max(l => l.Length) * fontSize, lines.Length * fontSize);
        }

        public Vector2 GetPreferredValues(string text)
        {
            string old = value;
            this.text = text;
            Vector2 v = GetPreferredValues();
            this.text = old;
            return v;
        }

        public Vector2 GetPreferredValues(float width, float height) { return GetPreferredValues(); }
    }

    [Flags]
    public enum TMP_VertexDataUpdateFlags { None = 0, Vertices = 1, Uv0 = 2, Uv2 = 4, Uv4 = 8, Colors32 = 16, All = 255 }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }
}
