/*
 * Draws a number, or a raw string, as a row of sprite glyphs taken from a charset strip, and can
 * animate changes to it. Setters record what changed through `invalidate`. `OnPopulateMesh` then
 * runs `draw_now`, which rebuilds the glyph table and columns, then their x positions, then the y
 * scroll offsets, in that order, before each visible column emits its quads. In play mode a new
 * value either appears at once, counts up through a coroutine, or rolls each column toward a
 * target offset. The class also provides layout sizes and get/set access for int, long, Color,
 * string and a start/target pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pure.lua;
using pure.utils.mathTools;
using pure.utils.task;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;
using XLua;
using Random = UnityEngine.Random;

namespace pure.ui
{
    /// <summary>
    /// 显示数字的组件，可以显示数字的变化动画
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    [LuaCallCSharp()]
    public abstract class NumberField_Dll : MaskableGraphic, ILayoutElement, IUIElement, IValueField<int>,IValueField<long>, IValueField<Color>,IValueField<LuaStruct<long,long>>,IValueField<string>
    {
        /// <summary>
        /// Chooses how the `value` setter applies a change at play time. Outside play mode every
        /// change is applied at once, whatever the mode.
        /// </summary>
        [LuaCallCSharp]
        public enum NumberChangeMode
        {
            Sudden,
            CharByChar,
            Roll
        }

        #region Properties

        /// <summary>
        /// The order of this string is the order of glyphs in the vertical strip. A column showing
        /// the character at index j is scrolled to y = j × font height.
        /// </summary>
        public string supportChars
        {
            get => _supportChars;
            set
            {
                if (_supportChars != value)
                {
                    _supportChars = value;
                    invalidate(InvalidateType.Style, true);
                }
            }
        }

        public Animation anim
        {
            get => _animation;
            set => _animation = value;
        }

        public string prefix
        {
            get => _prefix;
            set
            {
                if (_prefix != value)
                {
                    _prefix = value;
                    invalidate(InvalidateType.Style, true);
                }
            }
        }

        /// <summary>
        /// Changing the asset also dirties the material, because `mainTexture` and the split-alpha
        /// texture both come from it.
        /// </summary>
        public SpriteCollection_Dll asset
        {
            get => _asset;
            set
            {
                if (_asset != value)
                {
                    _asset = value;
                    SetMaterialDirty();
                    invalidate(InvalidateType.Style, true);
                }
            }
        }

        /// <summary>
        /// Values below 1 are raised to 1. This is the number of columns built, so longer strings
        /// are cut to their first `numFigures` characters.
        /// </summary>
        public int numFigures
        {
            get => _numFigure;
            set
            {
                if (value < 1) value = 1;
                if (_numFigure != value)
                {
                    _numFigure = value;
                    invalidate(InvalidateType.Style, true);
                }
            }
        }

        /// <summary>
        /// Negative values become 0, and setting the current value does nothing. Outside play mode
        /// the value is stored and redrawn immediately.
        /// </summary>
        public long value
        {
            get => _value;
            set
            {
                if (value < 0) value = 0;
                if (_value == value) return;

                if (!Application.isPlaying)
                {
                    _value = value;
                    invalidate(InvalidateType.Data, true);
                    return;
                }

                // In String mode the tween and roll starters return early, so only `_targetValue`
                // changes and the shown text stays the same.
                switch (changeMode)
                {
                    case NumberChangeMode.Sudden:
                        _value = value;
                        invalidate(InvalidateType.Data, true);
                        break;
                    case NumberChangeMode.CharByChar:
                        _targetValue = value;
                        start_tween_character();
                        break;
                    case NumberChangeMode.Roll:
                        _targetValue = value;
                        start_roll();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Rewinding, playing and then sampling restarts the attached animation and applies
                // its first frame in the same call.
                if (_animation)
                {
                    _animation.Rewind();
                    _animation.Play(PlayMode.StopAll);
                    _animation.Sample();
                }
            }
        }

        public TextAlignment alignment
        {
            get => _alignment;
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    invalidate(InvalidateType.Size, true);
                }
            }
        }

        public float letterSpace
        {
            get => _letterSpace;
            set
            {
                if (!_letterSpace.Equals(value))
                {
                    _letterSpace = value;
                    invalidate(InvalidateType.Size, true);
                }
            }
        }

        public string format
        {
            get => _format;
            set
            {
                if (_format == value) return;
                _format = value;
                invalidate(InvalidateType.Size, true);
            }
        }

        public Vector2 margin
        {
            get => _margin;
            set
            {
                if (_margin == value) return;
                _margin = value;
                invalidate(InvalidateType.Size, true);
            }
        }

        public bool useSeperator
        {
            get => _useSeperator;
            set
            {
                if (_useSeperator == value) return;
                _useSeperator = value;
                invalidate(InvalidateType.Data, true);
            }
        }

        /// <summary>
        /// Falls back to the built-in white texture when no asset or asset texture is assigned.
        /// </summary>
        public override Texture mainTexture
        {
            get
            {
                if (!_asset || !_asset.mainTexture) return s_WhiteTexture;
                return _asset.mainTexture;
            }
        }

        /// <summary>
        /// The first sprite's split-alpha texture stands for the whole collection. It is null when
        /// the asset has no sprites.
        /// </summary>
        private Texture2D alphaTexture
        {
            get
            {
                if (!_asset || _asset.sprites.Length == 0 || !_asset.sprites[0].sprite)
                {
                    return null;
                }

                return _asset.sprites[0].sprite.associatedAlphaSplitTexture;
            }
        }

        /// <summary>
        /// An explicitly assigned material wins. Otherwise the ETC1 material is used only when a
        /// split-alpha texture exists.
        /// </summary>
        public override Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (!alphaTexture)
                    return defaultMaterial;
                return ImageCore.defaultETC1GraphicMaterial;
            }
            set => base.material = value;
        }

        /// <summary>
        /// With a canvas whose reference pixels-per-unit is 100 this gives 1, and with 200 it gives
        /// 0.5. Without a canvas it is always 1.
        /// </summary>
        public float pixelsPerUnit
        {
            get
            {
                var result = 100f;

                if (canvas)
                    result = canvas.referencePixelsPerUnit;

                return 100f / result;
            }
        }

        public ValueType valueType
        {
            get => _valueType;
            set
            {
                if (_valueType == value) return;
                _valueType = value;
                invalidate(InvalidateType.Data, true);
            }
        }

        #endregion

        #region Field

        #region Original

        /// <summary>
        /// One glyph slot. It shows a window onto the charset strip at scroll offset `y`, which is
        /// in unscaled glyph units and may exceed the strip height, because drawing wraps it.
        /// </summary>
        private class column
        {
            private float _top;

            private float _bottom;

            private float _scale;

            internal readonly int index;

            internal float x;

            internal float y;

            private Color _color;
            readonly char_info[] _chars;
            private readonly Vector2 _size;
            private readonly float _rowHeight;

            /// <summary>
            /// Roll state: `tweening` marks an unfinished column, and `roll_process` moves `y`
            /// toward `targetY` at `velocity`.
            /// </summary>
            internal bool tweening;
            internal float targetY;
            internal float velocity;

            /// <summary>
            /// Height of the rect and the top and bottom fade bands, copied in by `draw_layout`.
            /// </summary>
            internal float fieldH;
            internal float marginUp, marginDown;
            internal Vector2 pivotOffset;

            /// <summary>
            /// Shares the font's glyph array. A column is only valid until the font is rebuilt in
            /// `draw_style`, which recreates the columns as well.
            /// </summary>
            internal column(number_font font, int idx)
            {
                _chars = font.chars;
                _rowHeight = font.fontHeight;
                _size = font.size;
                index = idx;
            }

            /// <summary>
            /// Centres a narrower glyph inside the widest glyph's cell. For example, with a widest
            /// width of 20, a glyph width of 10 and scale 2, the offset is 10 and the drawn width
            /// is 20, before the padding is applied.
            /// </summary>
            void calc_x(char_info area, out float l, out float r)
            {
                var areaOffset = (_size.x - area.size.x) * _scale * 0.5f;
                var areaW = area.size.x * _scale;
                l = x + areaOffset + area.padding.x;
                r = x + areaOffset - area.padding.z + areaW;
            }

            internal void FillMesh(VertexHelper toFill, Color color)
            {
                // Scale maps unscaled glyph height onto the height left between the margins. For
                // example, a 50 high rect with margins 5 and 5 and a row height of 20 gives 2.
                _scale = (fieldH - marginUp - marginDown) / _rowHeight;
                _color = color;

                _top = fieldH - marginUp;
                _bottom = marginDown;
                var h = _size.y;
                // Wraps `y` into [0, strip height). For example, with 11 rows of 10, `y` = 400
                // becomes 70.
                var celly = y - Mathf.Floor(y / h) * h;
                // Starts one row before the current glyph, so the glyph above it is also drawn
                // into the top fade band.
                var charIdx = (int) (celly / _rowHeight) - 1;
                var length = _chars.Length;
                // Draws successive glyphs downward, wrapping the index and offset around the strip
                // ends, until one lies fully below zero. The count caps the loop.
                for (var i = 0; i <= 1001; i++)
                {
                    if (charIdx >= length)
                    {
                        charIdx -= length;
                        celly -= h;
                    }

                    if (charIdx < 0)
                    {
                        charIdx += length;
                        celly += h;
                    }

                    // Worked case: celly 30, row height 10, no bottom margin. charIdx 2 lands at
                    // 10, charIdx 3 lands at 0, and charIdx 4 lands at -10 and stops the loop. The
                    // `_bottom / _scale` term lifts glyphs above the bottom band in unscaled
                    // units.
                    var yPos = celly - charIdx * _rowHeight + _bottom / _scale;
                    if (yPos + _rowHeight <= 0) break;
                    var info = _chars[charIdx];
                    fill_data(toFill, info, yPos);
                    charIdx++;
                }
            }

            /// <summary>
            /// Static scratch buffers shared by every column. `set_verts` and `set_uv` overwrite
            /// all four entries before each `add_quad` reads them.
            /// </summary>
            private static readonly Vector3[] h_vertices = VectorMath.verts;
            private static readonly Vector2[] h_uv = VectorMath.uvs;

            /// <summary>
            /// Each glyph is cut into up to three quads: a part fading in the top margin, an opaque
            /// middle part, and a part fading in the bottom margin.
            /// </summary>
            void fill_data(VertexHelper toFill, char_info info, float celly)
            {
                fill_top(toFill, info, celly);
                fill_middle(toFill, info, celly);
                fill_bottom(toFill, info, celly);
            }

            static Color alplaColor = new Color(1f, 1f, 1f, 0f);

            /// <summary>
            /// Draws only the slice inside [`_top`, `fieldH`]. The lower edge is opaque and the
            /// upper edge transparent, so glyphs fade out toward the top.
            /// </summary>
            void fill_top(VertexHelper toFill, char_info info, float celly)
            {
                if (marginUp <= 0) return;
                var y0 = (celly + info.padding.y) * _scale;
                var y1 = (celly + _rowHeight - info.padding.w) * _scale;
                if (y0 > fieldH || y1 < _top) return;

                var rect = info.uv;
                var uvlen = rect.w - rect.y;
                var center = (_rowHeight - info.padding.y - info.padding.w) * _scale;
                // Crops UVs in proportion to the clipped height. A glyph drawn 20 high that
                // overshoots by 10 loses half its UV height from the top.
                if (y1 > fieldH) rect.w -= (y1 - fieldH) / center * uvlen;
                if (y0 < _top) rect.y += (_top - y0) / center * uvlen;
                set_uv(rect);

                y1 = Mathf.Min(fieldH, y1);
                y0 = Mathf.Max(_top, y0);
                float l, r;
                calc_x(info, out l, out r);
                set_verts(l, r, y1, y0);

                h_color[0] = h_color[1] = Color.white;
                h_color[2] = h_color[3] = alplaColor;

                add_quad(toFill, _color, pivotOffset);
            }

            /// <summary>
            /// Clips the glyph to the band between the margins and draws it fully opaque.
            /// </summary>
            void fill_middle(VertexHelper toFill, char_info info, float celly)
            {
                var y0 = (celly + info.padding.y) * _scale;
                var y1 = (celly + _rowHeight - info.padding.w) * _scale;
                if (y0 > _top || y1 < _bottom) return;

                var rect = info.uv;
                var uvlen = rect.w - rect.y;
                var center = (_rowHeight - info.padding.y - info.padding.w) * _scale;
                if (y1 > _top) rect.w -= (y1 - _top) / center * uvlen;
                if (y0 < _bottom) rect.y += (_bottom - y0) / center * uvlen;
                set_uv(rect);

                y1 = Mathf.Min(_top, y1);
                y0 = Mathf.Max(y0, _bottom);
                float l, r;
                calc_x(info, out l, out r);
                set_verts(l, r, y1, y0);

                h_color[0] = h_color[1] = h_color[2] = h_color[3] = Color.white;
                add_quad(toFill, _color, pivotOffset);
            }

            /// <summary>
            /// Here y0 is the glyph top and y1 its bottom, the reverse of the other two fills. The
            /// bottom edge at 0 is transparent, so glyphs fade out downward.
            /// </summary>
            void fill_bottom(VertexHelper toFill, char_info area, float celly)
            {
                if (marginDown <= 0) return;
                var y0 = (celly + _rowHeight - area.padding.w) * _scale;
                var y1 = (celly + area.padding.y) * _scale;
                if (y1 > _bottom || y0 < 0) return;

                var center = (_rowHeight - area.padding.y - area.padding.w) * _scale;
                var rect = area.uv;
                var uvlen = rect.w - rect.y;
                if (y0 > _bottom) rect.w -= (y0 - _bottom) / center * uvlen;
                if (y1 < 0) rect.y -= y1 / center * uvlen;
                set_uv(rect);

                y0 = Math.Min(_bottom, y0);
                y1 = Math.Max(0, y1);

                float l, r;
                calc_x(area, out l, out r);
                set_verts(l, r, y0, y1);

                h_color[0] = h_color[1] = alplaColor;
                h_color[2] = h_color[3] = Color.white;
                add_quad(toFill, _color, pivotOffset);
            }

            /// <summary>
            /// Moves the quad by the pivot offset, tints each corner with the graphic colour times
            /// the corner's fade factor, and adds two triangles over the four new vertices.
            /// </summary>
            static void add_quad(VertexHelper toFill, Color fieldColor, Vector2 pivot)
            {
                var vertCount = toFill.currentVertCount;
                for (var i = 0; i < 4; i++)
                {
                    h_vertices[i].x += pivot.x;
                    h_vertices[i].y += pivot.y;
                    toFill.AddVert(h_vertices[i], fieldColor * h_color[i], h_uv[i]);
                }

                // The triangles use indices 0-2-1 and 0-3-2, matching the corner order of
                // bottom-left, bottom-right, top-right, top-left set by `set_verts`.
                toFill.AddTriangle(vertCount, vertCount + 2, vertCount + 1);
                toFill.AddTriangle(vertCount + 0, vertCount + 3, vertCount + 2);
            }

            static void set_verts(float l, float r, float t, float b)
            {
                h_vertices[0] = new Vector3(l, b);
                h_vertices[1] = new Vector3(r, b);
                h_vertices[2] = new Vector3(r, t);
                h_vertices[3] = new Vector3(l, t);
            }

            /// <summary>
            /// The uv vector holds xMin, yMin, xMax, yMax, applied in the same corner order as
            /// `set_verts`.
            /// </summary>
            static void set_uv(Vector4 uv)
            {
                h_uv[0] = new Vector2(uv.x, uv.y);
                h_uv[1] = new Vector2(uv.z, uv.y);
                h_uv[2] = new Vector2(uv.z, uv.w);
                h_uv[3] = new Vector2(uv.x, uv.w);
            }
        }

        /// <summary>
        /// Glyph table for the current charset and asset. The strip width is the widest glyph, the
        /// strip height is the sum of all glyph heights, and the row height is one glyph's height.
        /// </summary>
        private class number_font
        {
            internal char_info[] chars { get; private set; }

            private readonly SpriteCollection_Dll _asset;

            private readonly Vector2 _size;
            private readonly float _rowHeight;

            internal Vector2 size => _size;

            internal float fontHeight => _rowHeight;

            private readonly NumberField_Dll _field;

            internal number_font(NumberField_Dll field)
            {
                _field = field;

                _asset = field._asset;

                var rectEx = Vector2.zero;
                var rawH = 0f;

                var charset = field._supportChars;
                chars = new char_info[charset.Length];
                for (var i = 0; i < chars.Length; i++)
                {
                    var key = charset.Substring(i, 1);
                    SpriteInfo info;
                    // Every charset character must exist in the asset with a sprite. Otherwise
                    // construction throws, and with it the redraw that asked for it.
                    if (!_asset.TryGetInfo(key, out info))
                        throw new ArgumentException(key + " not support by the Asset " + _asset.name);
                    var spr = info.sprite;
                    if (!spr) throw new ArgumentException($"{_asset} {i} sprite lost");


                    var c = new char_info()
                    {
                        size = spr.rect.size,
                        uv = DataUtility.GetOuterUV(spr),
                        padding = DataUtility.GetPadding(spr)
                    };
                    chars[i] = c;

                    if (rectEx.x < c.size.x) rectEx.x = c.size.x;
                    rectEx.y += c.size.y;
                    // Row height is overwritten each pass, so the last glyph's height is used for
                    // every row of the strip.
                    rawH = c.size.y;
                }

                _size = rectEx;
                _rowHeight = rawH;
            }

            /// <summary>
            /// Asks for a rebuild when the owning field is gone, the charset length differs, or the
            /// asset reference changed. Only the length and the asset are compared.
            /// </summary>
            internal bool dirty()
            {
                if (!_field) return true;
                var charset = _field._supportChars;
                var n = string.IsNullOrEmpty(charset) ? 0 : charset.Length;
                return chars.Length != n || _field.asset != _asset;
            }
        }

        private struct char_info
        {
            internal Vector4 uv;

            internal Vector2 size;

            internal Vector4 padding;
        }

        #endregion

        [SerializeField] private Animation _animation;

        [SerializeField] private SpriteCollection_Dll _asset;

        /// <summary>
        /// Default strip order: the digits, then the group separator.
        /// </summary>
        [SerializeField] private string _supportChars = "0123456789,";

        [SerializeField] private string _prefix = string.Empty;

        [SerializeField] private long _value;

        [SerializeField] private TextAlignment _alignment;

        [SerializeField] private float _letterSpace;

        /// <summary>
        /// Upper bound on visible characters; see `numFigures`.
        /// </summary>
        [SerializeField] private int _numFigure = 15;

        [SerializeField] private string _format = string.Empty;

        /// <summary>
        /// x is the top fade margin and y is the bottom fade margin, in rect units.
        /// </summary>
        [SerializeField] private Vector2 _margin = Vector2.zero;

        [SerializeField] private bool _useSeperator = true;
        public NumberChangeMode changeMode;

        #region Properties related to the CharacterByCharacterMode

        /// <summary>
        /// Seconds that a CharByChar change takes to reach its target.
        /// </summary>
        public float charUpdataDuration = 0.5f;

        #endregion

        #region Properties related to the RoolMode

        /// <summary>
        /// Its sign sets the roll direction. Its size is in strip units per hundredth of a second,
        /// before the per-column multiplier.
        /// </summary>
        public float rollSpeed = 10f;


        /// <summary>
        /// Range for a random per-column speed multiplier. Results are clamped to [0.2, 1].
        /// </summary>
        public Vector2 rollSpeedMultipleRange = new Vector2(0.2f, 1f);

        #endregion

        private Vector2 _preferSize;

        private number_font _font;

        private long _targetValue;

        /// <summary>
        /// Length of the string last laid out. When it changes, the columns' x positions are
        /// recomputed.
        /// </summary>
        private int _renderCount = 3;

        private column[] _columns;

        private InvalidateCache _invalidCache;

        /// <summary>
        /// Number formats `_value` with `format` and separators. String shows `_rawtext` unchanged,
        /// and changes are not animated.
        /// </summary>
        public enum ValueType
        {
            Number,
            String
        }

        [SerializeField] private ValueType _valueType;

        [SerializeField] private string _rawtext;

        private Coroutine _process;

        #endregion

        #region private functions

        /// <summary>
        /// Turning off legacy mesh generation makes `Graphic` build through the `VertexHelper`
        /// overload of `OnPopulateMesh`.
        /// </summary>
        protected NumberField_Dll()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnEnable()
        {
            invalidate(InvalidateType.All, true);
            base.OnEnable();
        }

        public override void SetVerticesDirty()
        {
            useLegacyMeshGeneration = false;
            base.SetVerticesDirty();
        }

        /// <summary>
        /// Without an asset the mesh is left as it is. With one, `draw_now` must run before the
        /// columns are drawn, because it creates and positions them.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (!_asset) return;

            draw_now();
            toFill.Clear();
            var renderCount = this.renderCount;
            for (var i = 0; i < renderCount; i++)
            {
                _columns[i].FillMesh(toFill, color);
            }
        }

        /// <summary>
        /// For ETC1 sprites with split alpha, the canvas renderer needs the alpha texture alongside
        /// the main texture.
        /// </summary>
        protected override void UpdateMaterial()
        {
            base.UpdateMaterial();
            if (!IsActive()) return;

            var alpha = alphaTexture;
            canvasRenderer.SetAlphaTexture(alpha ? alpha : null);
        }

        /// <summary>
        /// A style rebuild recreates the columns, so it forces layout and data as well. A layout
        /// change forces data, because x positions reset. All flags are cleared at the end.
        /// </summary>
        private void draw_now()
        {
            if (!_asset) throw new Exception("No Asset Assign");

            if (_invalidCache.IsInvalidate(InvalidateType.Style))
            {
                draw_style();
                _invalidCache.Invalidate(InvalidateType.Data);
                _invalidCache.Invalidate(InvalidateType.Size);
            }

            if (_invalidCache.IsInvalidate(InvalidateType.Size))
            {
                draw_layout();
                _invalidCache.Invalidate(InvalidateType.Data);
            }

            if (_invalidCache.IsInvalidate(InvalidateType.Data))
                draw_data();

            _invalidCache.Clear();
        }

        /// <summary>
        /// The font is reused unless `dirty()` reports a change, but the columns are always
        /// recreated with cleared scroll and roll state.
        /// </summary>
        private void draw_style()
        {
            if (_font == null || _font.dirty())
            {
                _font = new number_font(this);
            }

            _columns = new column[_numFigure];
            for (var i = 0; i < _numFigure; i++)
            {
                _columns[i] = new column(_font, i);
            }
        }

        /// <summary>
        /// Computes the scale, the x where the first glyph starts for the current alignment, and an
        /// offset from bottom-left to pivot-relative coordinates.
        /// </summary>
        private static void calc_position(NumberField_Dll field, out float startx, out float scale, out Rect rect,
            out Vector2 pivot)
        {
            var font = field._font;
            rect = field.rectTransform.rect;
            startx = 0;
            scale = (rect.height - field._margin.x - field._margin.y) / font.fontHeight;

            var renderCount = field.renderCount;
            // For example, 3 glyphs 15 wide at scale 2 with `letterSpace` 2 give 90 + 4 = 94.
            // Centred in a 200 wide rect, this starts at 53.
            var width = renderCount * font.size.x * scale + (renderCount - 1) * field._letterSpace;
            switch (field._alignment)
            {
                case TextAlignment.Left:
                    startx = 0;
                    break;
                case TextAlignment.Center:
                    startx = (rect.width - width) / 2;
                    break;
                case TextAlignment.Right:
                    startx = rect.width - width;
                    break;
            }

            // Negated pivot times size. Pivot (0.5, 0.5) on a 200×50 rect gives (-100, -25),
            // because the quads are built from the rect's lower-left corner.
            pivot = field.rectTransform.pivot;
            pivot.x *= rect.width * -1;
            pivot.y *= rect.height * -1;
        }

        private static void calc_position(NumberField_Dll field, out float startx, out float scale, out Rect r)
        {
            Vector2 vector;
            calc_position(field, out startx, out scale, out r, out vector);
        }

        /// <summary>
        /// Places all columns, including ones not currently shown, and copies the rect height,
        /// margins and pivot offset into each.
        /// </summary>
        private void draw_layout()
        {
            float startx;
            float scale;
            Rect rect;
            Vector2 pivot;
            calc_position(this, out startx, out scale, out rect, out pivot);
            var iwidth = _font.size.x;
            foreach (var c in _columns)
            {
                c.x = startx + c.index * (iwidth * scale + _letterSpace);
                c.fieldH = rect.height;
                c.marginUp = _margin.x;
                c.marginDown = _margin.y;
                c.pivotOffset = pivot;
            }
        }

        /// <summary>
        /// A `format` that throws during formatting is ignored, and the separator or plain output
        /// is used instead. The pattern receives the value as argument {0}.
        /// </summary>
        private string get_string_value()
        {
            if (_valueType == ValueType.String) return _rawtext;

            if (!string.IsNullOrEmpty(_format))
            {
                try
                {
                    return string.Format(_format, value);
                }
                catch
                {
                    // ignored
                }
            }

            // "#,##0" keeps the group separators and still prints a 0 for zero.
            return !_useSeperator ? _value.ToString() : _value.ToString("#,##0");
        }

        /// <summary>
        /// The prefix is drawn with the same glyph strip, so its characters must be in
        /// `supportChars`.
        /// </summary>
        private void draw_data()
        {
            var str = get_string_value();
            if (!string.IsNullOrEmpty(_prefix)) str = _prefix + str;
            if (string.IsNullOrEmpty(str)) str = "";
            // The alignment offset depends on the character count, so a length change moves every
            // column.
            if (str.Length != _renderCount)
            {
                _renderCount = str.Length;
                draw_data_layout();
            }

            var n = renderCount;
            var h = _font.fontHeight;

            for (var i = 0; i < n; i++)
            {
                var key = str.Substring(i, 1);
                // A character missing from `supportChars` gives -1 here, so y = -row height. This
                // wraps to the last strip row, which is ',' with the default charset.
                var j = _supportChars.IndexOf(key, StringComparison.Ordinal);
                _columns[i].y = j * h;
            }
        }

        /// <summary>
        /// Recomputes only x positions. Used when just the character count changed, so the height,
        /// margins and pivot offset stay valid.
        /// </summary>
        private void draw_data_layout()
        {
            float startx;
            float scale;
            Rect rect;
            calc_position(this, out startx, out scale, out rect);
            var iwidth = _font.size.x;

            foreach (var c in _columns)
            {
                c.x = startx + c.index * (iwidth * scale + _letterSpace);
            }
        }

        /// <summary>
        /// Stopping the running process first means a new tween starts from the partly interpolated
        /// `_value`.
        /// </summary>
        private void start_tween_character()
        {
            if (valueType != ValueType.Number) return;
            stop_process();
            _process = StartCoroutine(tween_process());
        }

        private IEnumerator tween_process()
        {
            var start = Time.time;
            var startVal = _value;
            var endVal = _targetValue;
            var duration = charUpdataDuration;
            while (true)
            {
                yield return null;
                var t = (Time.time - start) / duration;
                if (t >= 1) break;

                // Linear interpolation. For 100 to 200 over 0.5 s, at 0.25 s this gives 150. A
                // redraw is requested only when the whole number changes.
                var c = startVal + (long) ((endVal - startVal) * (double) t);
                if (c != _value)
                {
                    _value = c;
                    invalidate(InvalidateType.Data, true);
                }
            }

            // The loop exits before applying t ≥ 1, so the exact target is set here.
            _value = endVal;
            invalidate(InvalidateType.Data, true);
            _process = null;
        }

        private void stop_process()
        {
            if (_process != null)
            {
                StopCoroutine(_process);
                _process = null;
            }
        }

        /// <summary>
        /// Sets every visible column rolling toward its target glyph. `_value` jumps to the target
        /// at once, while only the drawn offsets animate.
        /// </summary>
        private void start_roll()
        {
            if (valueType != ValueType.Number) return;

            stop_process();
            // The target string ignores `prefix` and `format`, so the rolled glyphs match only
            // separator or plain digits.
            var str = _useSeperator ? _targetValue.ToString("#,##0") : _targetValue.ToString();

            if (str.Length != _renderCount)
            {
                _renderCount = str.Length;
                draw_data_layout();
            }

            var areaH = _font.size.y;
            var fontH = _font.fontHeight;
            // Each column travels two extra full strip loops in the roll direction before stopping
            // on its glyph.
            var dir = Math.Sign(rollSpeed) * 2;
            var n = renderCount;
            for (var i = 0; i < n; i++)
            {
                var key = str.Substring(i, 1);
                var j = _supportChars.IndexOf(key, StringComparison.Ordinal);
                var c = _columns[i];
                // For example, row height 10 with 11 rows gives a strip of 110. Starting at y 30
                // with target '7' and positive speed, the target is 70 + (2 + 1) × 110 = 400, and
                // 400 wraps to row 7.
                c.targetY = j * fontH + (dir + Mathf.Ceil(c.y / areaH)) * areaH;
                c.tweening = true;
                var v = Mathf.Lerp(rollSpeedMultipleRange.x, rollSpeedMultipleRange.y, Random.value);
                v = Math.Min(1, Math.Max(0.2f, v));
                c.velocity = v * rollSpeed;
            }

            _value = _targetValue;
            _process = StartCoroutine(roll_process());
        }

        /// <summary>
        /// Advances the rolling columns every frame until each one reaches or passes its target,
        /// then snaps it there.
        /// </summary>
        IEnumerator roll_process()
        {
            if (valueType != ValueType.Number) yield break;

            var prev = Time.time;
            var dir = Math.Sign(rollSpeed);
            while (true)
            {
                yield return null;
                var cur = Time.time;
                // Elapsed seconds × 100, so `velocity` is measured per hundredth of a second.
                var increment = (cur - prev) * 100;
                prev = cur;
                var finish = true;
                var renderCount = this.renderCount;
                for (var i = 0; i < renderCount; i++)
                {
                    var c = _columns[i];
                    if (c.tweening)
                    {
                        c.y += c.velocity * increment;
                        // The distance left changing sign, or reaching zero, means the column has
                        // arrived or overshot.
                        if (dir != Math.Sign(c.targetY - c.y))
                        {
                            c.y = c.targetY;
                            c.tweening = false;
                        }
                        else
                        {
                            finish = false;
                        }
                    }
                }

                // Only the vertices are dirtied, so `draw_data` does not run and reset the rolled
                // y offsets. A Data invalidation during the roll would snap the columns to their
                // glyph rows.
                SetVerticesDirty();
                if (finish) break;
            }

            _process = null;
        }

        /// <summary>
        /// Number of columns actually drawn: the laid-out length capped by the column count.
        /// </summary>
        private int renderCount => Math.Min(_renderCount, _numFigure);

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            invalidate(InvalidateType.Size, true);
        }

        /// <summary>
        /// The flag is always recorded for the next `draw_now`. Dirtying the mesh and layout
        /// happens only when the field is active and `setDirtyNow` is true.
        /// </summary>
        private void invalidate(InvalidateType property, bool setDirtyNow)
        {
            _invalidCache.Invalidate(property);

            // 同时活跃并且需要立即脏化
            if (!(IsActive() & setDirtyNow)) return;

            SetVerticesDirty();
            // While a layout rebuild is running, the layout mark is pushed one frame later, so the
            // request is not made during that pass.
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            else
                StartCoroutine(DelayedSetDirty(rectTransform));
        }

        static IEnumerator DelayedSetDirty(RectTransform rect)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rect);
        }

        /// <summary>
        /// If a tween or roll is running, the value snaps to its target before every coroutine on
        /// the component is stopped, including delayed layout marks.
        /// </summary>
        private void stop_corountine()
        {
            if (_process != null) _value = _targetValue;
            _process = null;
            StopAllCoroutines();
        }

        protected override void OnDisable()
        {
            stop_corountine();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            stop_corountine();
            base.OnDestroy();
        }

        void IValueField<int>.SetValue(int val)
        {
            value = val;
        }

        void IValueField<Color>.SetValue(Color val)
        {
            this.color = val;
        }

        void set_rawstr(string val)
        {
            if (_rawtext == val)return;
            _rawtext = val;
            invalidate(InvalidateType.Data,true);
        }

        /// <summary>
        /// In String mode the text is stored as it is. Otherwise the text is parsed as a whole
        /// number, and unparseable text sets 0.
        /// </summary>
        void IValueField<string>.SetValue(string val)
        {
            if (_valueType == ValueType.String)
            {
                set_rawstr(val);
                return;
            }
            long n;
            if (!long.TryParse(val, out n)) n = 0;
            value = n;
        }

        /// <summary>
        /// `value0` is written straight into the current value without a redraw, then `value1` goes
        /// through the setter. A change therefore animates from `value0` to `value1`.
        /// </summary>
        void IValueField<LuaStruct<long, long>>.SetValue(LuaStruct<long, long> val)
        {
            _value = val.value0;
            value = val.value1;
        }

        /// <summary>
        /// Returns the currently shown value and the last animation target.
        /// </summary>
        LuaStruct<long, long> IValueField<LuaStruct<long, long>>.GetValue()
        {
            return new LuaStruct<long, long>()
            {
                value0 = _value,
                value1 = _targetValue
            };
        }

        #endregion

        #region 

        /// <summary>
        /// Always returns the number as plain digits, even in String mode or when `format` is set.
        /// </summary>
        string IValueField<string>.GetValue()
        {
            return _value.ToString();
        }

        Color IValueField<Color>.GetValue()
        {
            return color;
        }

        /// <summary>
        /// An unchecked cast, so values beyond the int range wrap.
        /// </summary>
        int IValueField<int>.GetValue()
        {
            return (int) _value;
        }

        void IValueField<long>.SetValue(long val)
        {
            value = val;
        }

        long IValueField<long>.GetValue()
        {
            return _value;
        }

        #endregion

        #region ILayoutElement

        /// <summary>
        /// Per-corner fade factors used by the columns. Each fill writes all four entries before
        /// its quad is added.
        /// </summary>
        static readonly Color[] h_color = new Color[4];


        /// <summary>
        /// Computes both preferred width and preferred height. It builds the font if the style is
        /// stale, because the glyph sizes are needed.
        /// </summary>
        public void CalculateLayoutInputHorizontal()
        {
            if (_invalidCache.IsInvalidate(InvalidateType.Style))
                draw_style();
            var fontH = _font.fontHeight;
            var fontW = _font.size.x;

            var rawRect = rectTransform.rect;
            var scale = (rawRect.height - _margin.x - _margin.y) / fontH;

            var str = get_string_value();
            var length = Mathf.Min(_numFigure, str.Length);

            // For example, glyph width 15, 3 characters, `letterSpace` 2 and scale 2 give (45 + 4)
            // × 2 = 98. The prefix is not counted.
            var w = (fontW * length + _letterSpace * Math.Max(0, length - 1)) * scale;
            var h = fontH;
            _preferSize.x = w;
            // Preferred height uses one glyph row, not the full strip height.
            _preferSize.y = h + _margin.x + _margin.y;
        }

        /// <summary>
        /// Nothing to do here: the horizontal pass already stored the preferred height.
        /// </summary>
        public void CalculateLayoutInputVertical()
        {
        }

        public float minWidth => 0;

        public float preferredWidth => _preferSize.x;


        /// <summary>
        /// -1 leaves flexible sizes unset, so this element takes no extra space.
        /// </summary>
        public float flexibleWidth => -1;
        public float minHeight => 0;
        public float preferredHeight => _preferSize.y;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;

        string IUIElement.name => name;

        Transform IUIElement.transform => transform;

        #endregion
    }
}
