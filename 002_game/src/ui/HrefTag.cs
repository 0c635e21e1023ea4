/*
 * Turns one `<a href=...>text</a>` tag into styled visible text and makes that text clickable and
 * optionally underlined. Parse matches the tag, writes only the display text into the output
 * builder, wrapped in color and size tags when given, and records the text's vertex range at four
 * vertices per character. After the text mesh is built, FillTextMesh walks that range and splits
 * it into one box per visual line, then appends underline quads when the tag has a `u=` attribute.
 * HitTest checks the boxes, so it only works after FillTextMesh has run for the current mesh.
 */
namespace game.ui
{
    using System.Text;
    using System.Text.RegularExpressions;

    using game.manager;
    using pure.utils;
    using pure.utils.color;
    using pure.utils.debug;

    using UnityEngine;
    using UnityEngine.Networking;
    using UnityEngine.UI;

    internal class HrefTag : ITextTag
    {
        public HrefTag()
        {
        }
        /// <summary>
        /// One rectangle of the link's area, in mesh coordinates; a link that wraps onto several
        /// lines gets one box per line.
        /// </summary>
        private struct HyberBox
        {
            internal Rect rect;
        }

        /// <summary>
        /// Four-vertex buffer shared by every instance. FillTextMesh sets its uv and color, and
        /// add_quad then overwrites only the positions for each box.
        /// </summary>
        private static readonly UIVertex[] underline_verts = new UIVertex[4];

        /// <summary>
        /// Group 1 is the href value, which ends at a space, quote, '&gt;' or tab. Group 2 is the
        /// display text, which cannot contain '&lt;'.
        /// </summary>
        private static readonly Regex reg_href = new Regex("<a[ \\t]+href[ \\t]*=([^ \">\\t]+).*>([^<]+)</a>");

        private static readonly Regex reg_color = new Regex("color[ \\t]*=[ \\t]*([^ \\t>]+)");

        private static readonly Regex reg_size = new Regex("size[ \\t]*=[ \\t]*(\\d+)");

        /// <summary>
        /// Only the presence of a `u=` digits attribute is checked; read_unline ignores the number
        /// itself.
        /// </summary>
        private static readonly Regex reg_line = new Regex("u[ \\t]*=[ \\t]*(\\d+)");

        private int _startIndex;

        private int _endIndex;

        private Color _color;

        private bool _underline;

        private string _data;

        private string _href;

        private string _display;

        private PRichText_Dll _field;

        private int _fontsize;

        string ITextTag.data => this._data;

        private System.Collections.Generic.List<HrefTag.HyberBox> _boxes = new System.Collections.Generic.List<HrefTag.HyberBox>();

        void ITextTag.SetHost(PRichText_Dll field)
        {
            this._field = field;
        }

        /// <summary>
        /// Tries a named color first, then a hex value. When there is no color attribute it returns
        /// false with color left white, and Parse still stores that white for the underline.
        /// </summary>
        private static bool read_color(string str, out Color color)
        {
            color = Color.white;
            Match m = HrefTag.reg_color.Match(str);
            if (!m.Success)
            {
                return false;
            }
            string d = m.Groups[1].Value;
            if (TextColor.TryGetColor(d, out color))
            {
                return true;
            }
            if (TextColor.TryHexToColor(d, out color))
            {
                return true;
            }
            return false;
        }

        private static bool read_size(string str, out int size)
        {
            size = 0;
            Match m = HrefTag.reg_size.Match(str);
            // A missing attribute or a failed int parse both give false with size 0.
            return m.Success && int.TryParse(m.Groups[1].Value, out size);
        }

        private static bool read_unline(string str)
        {
            return HrefTag.reg_line.Match(str).Success;
        }

        /// <summary>
        /// Converts the character position into a vertex index by multiplying by 4, because the
        /// text mesh has one quad per character. For example, pos 10 with display "Shop" gives
        /// start 40; pos then advances to 14, giving end 56. pos advances by the raw display
        /// length, while the appended text is ReplaceSpace's output.
        /// </summary>
        bool ITextTag.Parse(string str, ref int pos, StringBuilder full)
        {
            Match result = HrefTag.reg_href.Match(str);
            if (!result.Success)
            {
                return false;
            }
            // With no host the default size is 30. An explicit size attribute overrides this
            // below, and add_quad uses the result to pick the underline thickness.
            this._fontsize = ((!this._field) ? 30 : this._field.fontSize);
            this._data = result.Value;
            this._href = result.Groups[1].Value;
            this._display = result.Groups[2].Value;
            this._startIndex = pos * 4;
            this._underline = HrefTag.read_unline(this._data);
            Color color;
            bool useColor = HrefTag.read_color(this._data, out color);
            if (useColor)
            {
                full.AppendFormat("<color=#{0}>", color.ColorToString());
            }

            int size;
            bool useSize = HrefTag.read_size(this._data, out size);
            if (useSize)
            {
                full.AppendFormat("<size={0}>", size);
                this._fontsize = size;
            }

            full.Append(HtmlParser.ReplaceSpace(this._display));
            pos += this._display.Length;
            this._endIndex = pos * 4;
            // Closing tags are appended in the reverse order of the opening tags, so the markup
            // nests correctly.
            if (useSize)
            {
                full.Append("</size>");
            }
            if (useColor)
            {
                full.Append("</color>");
            }
            this._color = color;
            return true;
        }

        /// <summary>
        /// Grows a bounds box over the link's vertices. When a vertex lies left of the box's
        /// minimum x, the text has wrapped, so the current box is stored and a new one starts at
        /// that vertex. For example, a link split over two lines yields two boxes. Boxes are
        /// rebuilt on every call.
        /// </summary>
        void ITextTag.FillTextMesh(VertexHelper toFill)
        {
            this._boxes.Clear();
            // If the text was cut before the link begins, no boxes are made, so HitTest returns
            // false and no underline is drawn.
            if (this._startIndex >= toFill.currentVertCount)
            {
                return;
            }
            UIVertex v = default(UIVertex);
            toFill.PopulateUIVertex(ref v, this._startIndex);
            Vector3 pos = v.position;
            Bounds bounds = new Bounds(pos, Vector3.zero);
            Vector3 lastP = pos;
            for (int i = this._startIndex; i < this._endIndex; i++)
            {
                if (i >= toFill.currentVertCount)
                {
                    break;
                }
                toFill.PopulateUIVertex(ref v, i);
                pos = v.position;
                if (i % 4 == 0 && lastP != pos)
                {
                    lastP = pos;
                }

                if (pos.x < bounds.min.x)
                {
                    // A box that collapsed to a single point is skipped. The final box after the
                    // loop is always added, even when its size is zero.
                    if (bounds.size != Vector3.zero)
                    {
                        this._boxes.Add(new HrefTag.HyberBox
                        {
                            rect = new Rect(bounds.min, bounds.size)
                        });
                    }
                    bounds = new Bounds(pos, Vector3.zero);
                }
                else
                {
                    bounds.Encapsulate(pos);
                }
            }
            this._boxes.Add(new HrefTag.HyberBox
            {
                rect = new Rect(bounds.min, bounds.size)
            });
            if (this._underline)
            {
                // Generates a single underscore glyph with the host's settings to find its uv area
                // in the font texture, so the underline samples solid glyph pixels. This needs
                // SetHost to have been called, because _field is used without a check.
                TextGenerator textGenerator = new TextGenerator();
                TextGenerationSettings generationSettings = this._field.GetGenerationSettings(Vector2.zero);
                generationSettings.fontSize = this._field.fontSize;
                textGenerator.Populate("_", generationSettings);
                System.Collections.Generic.IList<UIVertex> verts = textGenerator.verts;
                Vector2 max = Vector2.zero;
                Vector2 min = Vector2.one;
                for (int j = 0; j < verts.Count; j++)
                {
                    max.x = Mathf.Max(verts[j].uv0.x, max.x);
                    max.y = Mathf.Max(verts[j].uv0.y, max.y);
                    min.x = Mathf.Min(verts[j].uv0.x, min.x);
                    min.y = Mathf.Min(verts[j].uv0.y, min.y);
                }
                // cur is the underscore's uv extent. Vertices 0 and 1 move left by 56% of its
                // width and the others move right by 40%. For example, a width of 0.01 shifts them
                // by 0.0056 and 0.004 respectively.
                Vector2 cur = max - min;
                for (int k = 0; k < verts.Count; k++)
                {
                    Vector2 uv = Vector2.zero;
                    if (k == 0 || k == 1)
                    {
                        uv.x = verts[k].uv0.x - cur.x * 0.56f;
                    }
                    else
                    {
                        uv.x = verts[k].uv0.x + cur.x * 0.4f;
                    }
                    uv.y = verts[k].uv0.y;
                    HrefTag.underline_verts[k] = new UIVertex
                    {
                        position = verts[k].position,
                        uv0 = uv,
                        color = this._color
                    };
                }
                for (int l = 0,n = this._boxes.Count;l<n;l++)
                {
                    this.add_quad(toFill, this._boxes[l]);
                }
            }
        }

        void ITextTag.FillGraphic()
        {
        }

        void ITextTag.FillMovie(RectTransform container)
        {
        }

        /// <summary>
        /// position must be in the same local space as the mesh vertices, because the boxes are
        /// built from them.
        /// </summary>
        bool ITextTag.HitTest(Vector2 position)
        {
            foreach (HrefTag.HyberBox b in this._boxes)
            {
                Rect rect = b.rect;
                if (rect.Contains(position))
                {
                    return true;
                }
            }
            return false;
        }

        bool ITextTag.isAssetReady => true;

        System.Collections.IEnumerator ITextTag.LoadAsset()
        {
            yield break;
        }

        /// <summary>
        /// Builds a strip hanging below each box's bottom edge (rect.y), running from xMax back to
        /// x. Its thickness is height × 0.1 for font sizes under 30, otherwise height × 0.05. For
        /// example, a box 40 high at size 24 gives a strip 4 units thick.
        /// </summary>
        private void add_quad(VertexHelper toFill, HrefTag.HyberBox hyper)
        {
            float off = (this._fontsize < 30) ? 0.1f : 0.05f;
            HrefTag.underline_verts[0].position.x = hyper.rect.xMax;
            HrefTag.underline_verts[0].position.y = hyper.rect.y;
            HrefTag.underline_verts[1].position.x = hyper.rect.xMax;
            HrefTag.underline_verts[1].position.y = hyper.rect.y - hyper.rect.height * off;
            HrefTag.underline_verts[2].position.x = hyper.rect.x;
            HrefTag.underline_verts[2].position.y = hyper.rect.y - hyper.rect.height * off;
            HrefTag.underline_verts[3].position.x = hyper.rect.x;
            HrefTag.underline_verts[3].position.y = hyper.rect.y;
            toFill.AddUIVertexQuad(HrefTag.underline_verts);
            // off is always 0.1 or 0.05, so this condition holds and the same quad is appended a
            // second time.
            if (off < 30f)
                toFill.AddUIVertexQuad(HrefTag.underline_verts);
        }

        /// <summary>
        /// Only the host reference is dropped; the boxes from the last fill remain.
        /// </summary>
        void ITextTag.Exit()
        {
            this._field = null;
        }

        public override string ToString()
        {
            string[] str = new string[]
            {
            "display:" + this._display,
            "herf:" + this._href,
            "html:" + this._data,
            "color:" + this._color,
            "start:" + this._startIndex,
            "end:" + this._endIndex,
            "underline:" + this._underline
            };
            return "hreftag:  " + string.Join("\n ", str);
        }
    }
}
