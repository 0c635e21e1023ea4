/*
 * Turns a marked-up string into display text plus the ITextTag objects found in it. Parse calls
 * read_segment again and again to cut the input into plain runs and tag runs. A complete tag run
 * whose start matches a prefix registered in parse_map yields a new tag, which is bound to the
 * host field and may write its own output. Every other run is copied with its spaces made
 * non-breaking. The working buffers are static and shared, so one Parse must finish before another
 * begins. HtmlPosition reads numeric tag attributes and locates a glyph quad's rectangle in a
 * VertexHelper.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace game.ui
{
    using UnityEngine;
    using pure;
    using pure.utils.debug;
    using pure.utils.memory;
    using pure.utils.mathTools;
    using pure.database.structure;
    using StringBuilder = System.Text.StringBuilder;

    public static class HtmlParser
    {
        /// <summary>
        /// One run of input as cut by read_segment: its text with '\r' removed, and tag, true only
        /// when the run began with '&lt;' and reached its closing '&gt;'.
        /// </summary>
        struct html_segement
        {
            public string str;
            public bool tag;
        }
        /// <summary>
        /// Maps a tag prefix to a factory; every lookup calls the factory, so each match gets its
        /// own fresh ITextTag.
        /// </summary>
        static Dictionary<string, Func<ITextTag>> parse_map = new Dictionary<string, Func<ITextTag>>();
        private static readonly StringBuilder seq_stream = new StringBuilder();
        static List<ITextTag> s_tags = new List<ITextTag>();
        static StringBuilder s_stream = new StringBuilder();
        static HtmlParser()
        {
            Add<HrefTag>("<a");
            Add<ColorTag>("<color");
            Add<ImageTag>("<quad");
            Add<MovieTag>("<movie");
            Add<PrefabTag>("<prefab");
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if the prefix is already registered, including
        /// the five added by the static constructor.
        /// </summary>
        public static void Add<T>(string reg) where T : ITextTag, new()
        {
            parse_map.Add(reg, () => new T());
        }
        public static ITextTag GetITex(string reg)
        {
            Func<ITextTag> r;
            return parse_map.TryGetValue(reg, out r) ? r() : null;
        }
        public static bool TryGet(string reg, out ITextTag tag)
        {
            Func<ITextTag> r;
            if (parse_map.TryGetValue(reg, out r))
            {
                tag = r();
                return true;
            }
            tag = null;
            return false;
        }
        /// <summary>
        /// Returns the first entry, in dictionary enumeration order, whose key the run starts with;
        /// since "&lt;a" is a plain prefix, any run beginning with "&lt;a" matches HrefTag.
        /// </summary>
        static bool get_tag(string str, out ITextTag tag)
        {
            foreach (var item in parse_map)
            {
                if (str.StartsWith(item.Key))
                {
                    tag = item.Value();
                    return true;
                }
            }
            tag = null;
            return false;
        }
        /// <summary>
        /// ptr must be below str.Length on entry and is left just past the run. A text run stops
        /// before the next '&lt;' without consuming it, while a tag run does not stop at later
        /// '&lt;'. For "ab&lt;color=red&gt;x&lt;/color&gt;c", three calls give "ab",
        /// "&lt;color=red&gt;x&lt;/color&gt;" and "c". ptr always moves at least one character, so
        /// the loop in Parse ends.
        /// </summary>
        static void read_segment(string str, ref int ptr, out html_segement seg)
        {
            seg = new html_segement();
            var stream = seq_stream;
            stream.Clear();
            bool tagged = str[ptr] == '<';
            bool separating = false;
            bool end = false;
            while (ptr < str.Length)
            {
                var ch = str[ptr];
                if (!tagged && ch == '<')
                {
                    break;
                }
                ++ptr;
                if (ch == '\r')
                {
                    // ignore it
                    continue;
                }
                stream.Append(ch);
                if (tagged)
                {
                    // A tag run ends only at a '>' seen after a "</" or right after a '/', so the
                    // opening tag, its content and the closing tag are read as one segment.
                    if (ch == '/' && stream.Length > 1 && stream[stream.Length - 2] == '<') separating = true;
                    if (ch == '>' && (separating || (stream.Length > 1 && stream[stream.Length - 2] == '/')))
                    {
                        end = true;
                        break;
                    }
                }
            }
            seg.str = stream.ToString();
            // A '<' run that reaches the end of input without its closing '>' comes back with tag
            // false, so Parse copies it as plain text.
            seg.tag = tagged && end;
        }

        /// <summary>
        /// Swaps each ordinary space for U+00A0 no-break space; the length is unchanged, so Parse
        /// can still count it toward dp.
        /// </summary>
        internal static string ReplaceSpace(this string str)
        {
            return str.Replace(' ', '\u00A0');
        }
        
        /// <summary>
        /// dp counts display characters written so far. Plain runs add their length, and each tag
        /// advances dp itself through the ref argument and writes its own output into s_stream.
        /// Null or empty input returns an empty string and the shared empty tag buffer.
        /// </summary>
        public static string Parse(PRichText_Dll field, string str_in, out ITextTag[] tags)
        {
            if (string.IsNullOrEmpty(str_in))
            {
                tags = ZeroBuffer<ITextTag>.Buffer;
                return string.Empty;
            }
            var ptr = 0;
            s_tags.Clear();
            s_stream.Clear();
            var dp = 0;
            while (ptr < str_in.Length)
            {
                html_segement seg;
                read_segment(str_in, ref ptr, out seg);
                ITextTag tag = null;
                if (seg.tag && get_tag(seg.str, out tag))
                {
                    tag.SetHost(field);
                    // A tag whose Parse returns false is dropped, and its whole run falls through
                    // to the plain-text branch below.
                    if (!tag.Parse(seg.str, ref dp, s_stream))
                    {
                        tag = null;
                    }
                }
                if (tag != null)
                {
                    s_tags.Add(tag);
                }
                else
                {
                    var str = seg.str;
                    s_stream.Append(str.ReplaceSpace());
                    dp += str.Length;
                }
            }
            tags = s_tags.Count > 0 ? s_tags.ToArray() : ZeroBuffer<ITextTag>.Buffer;
            // read_segment already stripped '\r', so every line break ends up as "\r\n"; dp values
            // were counted before this, with one character per break.
            return s_stream.ToString().Replace("\n", "\r\n");
        }
    }

    public struct HtmlPosition
    {
        [Flags]
        public enum ValueValid
        {
            Xok = 1 << 0,
            Yok = 1 << 1,
            Wok = 1 << 2,
            Hok = 1 << 3,
            SizeOk = 1 << 4,
        }
        public float x, y, w, h, size;
        public ValueValid valid;
        /// <summary>
        /// x and y accept a leading minus, while width, height and size do not. The optional
        /// trailing '%' is captured, but float.TryParse with NumberStyles.Float rejects it, so
        /// "x=50%" leaves Xok unset and x at 0.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex reg_x
        = new System.Text.RegularExpressions.Regex(@"x=(-?\d*\.?\d+%?)");
        static readonly System.Text.RegularExpressions.Regex reg_y
        = new System.Text.RegularExpressions.Regex(@"y=(-?\d*\.?\d+%?)");
        static readonly System.Text.RegularExpressions.Regex reg_w
        = new System.Text.RegularExpressions.Regex(@"width=(\d*\.?\d+%?)");
        static readonly System.Text.RegularExpressions.Regex reg_h
        = new System.Text.RegularExpressions.Regex(@"height=(\d*\.?\d+%?)");
        static readonly System.Text.RegularExpressions.Regex reg_s
        = new System.Text.RegularExpressions.Regex(@"size=(\d*\.?\d+%?)");
        static bool read_float(string str, System.Text.RegularExpressions.Regex reg, out float v)
        {
            v = 0;
            var match = reg.Match(str);
            if (match.Success && float.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Example: "&lt;quad x=0.5 width=32/&gt;" gives x 0.5 and w 32 with valid Xok|Wok; y, h
        /// and size stay 0.
        /// </summary>
        public static HtmlPosition Read(string str)
        {
            var r = new HtmlPosition();
            if (read_float(str, reg_x, out r.x)) r.valid |= ValueValid.Xok;
            if (read_float(str, reg_y, out r.y)) r.valid |= ValueValid.Yok;
            if (read_float(str, reg_w, out r.w)) r.valid |= ValueValid.Wok;
            if (read_float(str, reg_h, out r.h)) r.valid |= ValueValid.Hok;
            if (read_float(str, reg_s, out r.size)) r.valid |= ValueValid.SizeOk;
            return r;
        }

        /// <summary>
        /// Finds the bounds of glyph quad pos, whose vertices are pos*4 to pos*4+3, so pos 2 needs
        /// at least 12 vertices or false is returned. Each vertex's y is lowered by 4 before the
        /// min/max pass.
        /// </summary>
        public static bool ReadQuad(int pos, HtmlPosition hpos, UnityEngine.UI.VertexHelper vbo, out Rect rect)
        {
            rect = new Rect();
            var off = pos * 4 + 3;
            if (off >= vbo.currentVertCount) return false;
            UIVertex tmp = new UIVertex();
            int st = pos * 4;
            vbo.PopulateUIVertex(ref tmp, st);
            Vector2 min = Vector2.one * 1000;
            Vector2 max = Vector2.one * -1000;
            for (int i = 0; i < 4; i++)
            {
                UIVertex v = new UIVertex();
                vbo.PopulateUIVertex(ref v, st + i);
                // The first vertex, with uv0 cleared, is written over all four slots after each
                // slot's position has been read, so the quad collapses to one point while the
                // bounds keep its original shape.
                tmp.uv0 = default(Vector2);
                vbo.SetUIVertex(tmp, st + i);
                Vector3 pos1 = v.position;
                pos1.y -= 4;
                for (int k = 0; k < 2; ++k)
                {
                    min[k] = Mathf.Min(pos1[k], min[k]);
                    max[k] = Mathf.Max(pos1[k], max[k]);
                }
            }
            rect = new Rect(min, max - min);
            // x and y are fractions of the quad's own size: x 0.5 on a rect 20 wide moves it 10 to
            // the right.
            if ((hpos.valid & ValueValid.Xok) != 0)
            {
                rect.x += rect.width * hpos.x;
            }
            if ((hpos.valid & ValueValid.Yok) != 0)
            {
                rect.y += rect.height * hpos.y;
            }
            return true;
        }
    }
}
