// Stand-in for TextMesh Pro: text components that hold their text, colour and settings, count
// the characters and lines of the text the way TMP's text info does (rich text tags left out),
// and show only maxVisibleCharacters of it. Fonts and materials are blank assets.
using System;
using System.Collections.Generic;
using System.Linq;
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

    public class TMP_FontAsset : ScriptableObject { }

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
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
    }

    public abstract class TMP_Text : Graphic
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
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public float characterSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public int firstVisibleCharacter { get; set; }
        public bool useMaxVisibleDescender { get; set; } = true;
        /// <summary>One object for the component's life, brought up to date with the text, as TMP keeps it.</summary>
        public TMP_TextInfo textInfo { get { Parse(); return info; } }

        private void Parse()
        {
            if (!parsed) Analyse(info);
            parsed = true;
        }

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
        public void SetText(string text) { this.text = text; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
