// Unity stand-in: fonts and text layout. There are no glyph shapes: TextGenerator lays text out with a
// fixed advance (half the font size for narrow characters, the full size for wide ones such as CJK),
// a line height of size x lineSpacing, word wrap, anchors, overflow and best fit, and gives a quad
// of vertices per visible character, so UI sizes and counts follow from the text.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }

        public Material material { get; set; }
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public sealed class TextGenerator
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public TextGenerator() { }

        public IList<UIVertex> verts => m_Verts;
        public int characterCountVisible { get; private set; }
        public int characterCount { get; private set; }
        public int lineCount { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }
        public Rect rectExtents { get; private set; }

        public void Invalidate()
        {
            m_Verts.Clear();
            characterCountVisible = characterCount = lineCount = 0;
        }

        public bool Populate(string str, TextGenerationSettings settings) => PopulateWithErrors(str, settings, null);

        /// <summary>
        /// context is ignored, and settings.font and fontStyle play no part in the layout, so a
        /// null font still gives true and the same sizes; Unity's generator takes its glyph metrics
        /// from the font.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
        {
            Invalidate();
            string text = Visible(str ?? "", settings.richText);
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            int size = settings.fontSize;
            if (settings.resizeTextForBestFit)
            {
                size = settings.resizeTextMaxSize;
                while (size > settings.resizeTextMinSize && !Fits(text, settings, size * scale)) size--;
            }
            fontSizeUsedForBestFit = size;
            float px = Math.Max(1, size) * scale;
            List<Line> lines = Layout(text, settings, px);
            float lineHeight = px * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f);
            Vector2 ext = settings.generationExtents;
            int shown = lines.Count;
            if (settings.verticalOverflow == VerticalWrapMode.Truncate && lineHeight > 0f)
                shown = Math.Min(lines.Count, Math.Max(0, (int)Math.Floor(ext.y / lineHeight + 1e-4f)));
            int anchor = (int)settings.textAnchor;
            float hAlign = (anchor % 3) * 0.5f, vAlign = (anchor / 3) * 0.5f;
            float originX = -settings.pivot.x * ext.x, topY = (1f - settings.pivot.y) * ext.y;
            float blockHeight = shown * lineHeight;
            float startY = topY - (ext.y - blockHeight) * vAlign;
            Color32 col = settings.color;
            for (int li = 0; li < shown; li++)
            {
                Line line = lines[li];
                float x = originX + (ext.x - line.width) * hAlign;
                float yTop = startY - li * lineHeight, yBottom = yTop - px;
                foreach (char c in line.text)
                {
                    float adv = Advance(c, px);
                    if (!char.IsWhiteSpace(c))
                    {
                        AddQuad(x, yBottom, x + adv, yTop, col);
                        characterCountVisible++;
                    }
                    x += adv;
                }
            }
            // the engine counts the characters of the lines it shows, line breaks included
            int count = 0;
            for (int li = 0; li < shown; li++) count += lines[li].text.Length + (li < lines.Count - 1 ? 1 : 0);
            characterCountVisible = Math.Min(characterCountVisible, count);
            characterCount = text.Length;
            lineCount = lines.Count;
            rectExtents = new Rect(originX, topY - ext.y, ext.x, ext.y);
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float px = Math.Max(1, settings.fontSize) * (settings.scaleFactor > 0f ? settings.scaleFactor : 1f);
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            float w = 0f;
            foreach (Line l in Layout(Visible(str ?? "", settings.richText), settings, px)) w = Math.Max(w, l.width);
            return w;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            float px = Math.Max(1, settings.fontSize) * (settings.scaleFactor > 0f ? settings.scaleFactor : 1f);
            int n = Layout(Visible(str ?? "", settings.richText), settings, px).Count;
            return n * px * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f);
        }

        struct Line
        {
            public string text;
            public float width;
        }

        static bool IsWide(char c) => c >= 0x2E80;
        static float Advance(char c, float px) => IsWide(c) ? px : px * 0.5f;

        static bool Fits(string text, TextGenerationSettings s, float px)
        {
            List<Line> lines = Layout(text, s, px);
            float h = lines.Count * px * (s.lineSpacing > 0f ? s.lineSpacing : 1f);
            float w = 0f;
            foreach (Line l in lines) w = Math.Max(w, l.width);
            return h <= s.generationExtents.y && w <= s.generationExtents.x;
        }

        // rich-text tags are not shown
        static string Visible(string s, bool richText)
        {
            if (!richText || s.IndexOf('<') < 0) return s;
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '<')
                {
                    int end = s.IndexOf('>', i);
                    if (end > i && IsTag(s.Substring(i + 1, end - i - 1))) { i = end; continue; }
                }
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static bool IsTag(string t)
        {
            t = t.TrimStart('/');
            foreach (string tag in new[] { "b", "i", "color", "size", "material", "quad" })
                if (t == tag || t.StartsWith(tag + "=") || t.StartsWith(tag + " ")) return true;
            return false;
        }

        static List<Line> Layout(string text, TextGenerationSettings s, float px)
        {
            var lines = new List<Line>();
            bool wrap = s.horizontalOverflow == HorizontalWrapMode.Wrap && s.generationExtents.x > 0f;
            foreach (string para in text.Replace("\r\n", "\n").Split('\n'))
            {
                var cur = new StringBuilder();
                float w = 0f;
                int lastSpace = -1;
                foreach (char c in para)
                {
                    float a = Advance(c, px);
                    if (wrap && w + a > s.generationExtents.x + 1e-3f && cur.Length > 0 && !char.IsWhiteSpace(c))
                    {
                        string done = cur.ToString();
                        string rest = "";
                        if (!IsWide(c) && lastSpace >= 0)
                        {
                            rest = done.Substring(lastSpace + 1);
                            done = done.Substring(0, lastSpace);
                        }
                        lines.Add(new Line { text = done, width = Width(done, px) });
                        cur.Clear().Append(rest);
                        w = Width(rest, px);
                        lastSpace = -1;
                    }
                    if (c == ' ') lastSpace = cur.Length;
                    cur.Append(c);
                    w += a;
                }
                lines.Add(new Line { text = cur.ToString(), width = w });
            }
            return lines;
        }

        static float Width(string s, float px)
        {
            float w = 0f;
            foreach (char c in s) w += Advance(c, px);
            return w;
        }

        void AddQuad(float x0, float y0, float x1, float y1, Color32 color)
        {
            UIVertex v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(x0, y1); v.uv0 = new Vector4(0f, 1f); m_Verts.Add(v);
            v.position = new Vector3(x1, y1); v.uv0 = new Vector4(1f, 1f); m_Verts.Add(v);
            v.position = new Vector3(x1, y0); v.uv0 = new Vector4(1f, 0f); m_Verts.Add(v);
            v.position = new Vector3(x0, y0); v.uv0 = new Vector4(0f, 0f); m_Verts.Add(v);
        }
    }
}
