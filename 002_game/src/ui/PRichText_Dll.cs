/*
 * Renders rich text by parsing the raw text into display markup plus an array of tag objects
 * through HtmlParser, and reuses that result until m_Text changes. Layout sizes and mesh building
 * both work on the parsed markup. When tags exist, the glyph mesh is drawn from the markup and
 * each tag adds its own geometry. Missing tag assets are then loaded by a coroutine that dirties
 * the vertices again when done; otherwise movie content is filled into a child container at end of
 * frame. Clicks are hit-tested against the tags and sent as the object name and "index | data" to
 * listeners added from C# or Lua.
 */
using System.Collections.Generic;
using game.ai.entity;
using pure;
using pure.database.structure;
using pure.lang;
using pure.lua;
using pure.ui;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace game.ui
{
    public abstract class PRichText_Dll : Text, IPointerClickHandler, ILangElement, IValueField<string>,
        IUIClickable<string>, ILuaEvent
    {
        [SerializeField] private bool _multiLang = true;
        [SerializeField] private string _langKey = string.Empty;

        public GameObject talkIcon;

        /// <summary>
        /// The m_Text value that _html and _tags were last built from; make_tags compares against
        /// it, and a null value forces a fresh parse.
        /// </summary>
        [System.NonSerialized] private string _rtext;
        [System.NonSerialized] private string _html;
        /// <summary>
        /// Starts as the shared empty buffer rather than null, so every loop over the tags runs
        /// zero times before the first parse.
        /// </summary>
        private ITextTag[] _tags = ZeroBuffer<ITextTag>.Buffer;


        public override float preferredWidth
        {
            get
            {
                var set = GetGenerationSettings(Vector2.zero);
                // Width is measured on the parsed markup, not the raw text, so tag syntax does not
                // inflate the layout; reading this property may trigger a parse.
                return cachedTextGeneratorForLayout.GetPreferredWidth(make_tags(), set) / pixelsPerUnit;
            }
        }

        public override float preferredHeight
        {
            get
            {
                // Height is measured with the current rect width as the constraint, so wrapped
                // lines count toward it.
                var set = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0));
                return cachedTextGeneratorForLayout.GetPreferredHeight(make_tags(), set) / pixelsPerUnit;
            }
        }

        public bool multiLang
        {
            get => _multiLang;
            set => _multiLang = value;
        }

        public string langContent => text;

        string ILangElement.langKey
        {
            get => _langKey;
            set => _langKey = value;
        }

        void ILangElement.Restore(string val)
        {
            text = val;
        }


        void IValueField<string>.SetValue(string val)
        {
            text = val;
        }

        string IValueField<string>.GetValue()
        {
            // Returns the raw text with tags still in it, not the parsed markup.
            return m_Text;
        }


        [SerializeField] private PSpriteGraphic_Dll _spriteGraphic;

        public PSpriteGraphic_Dll spriteGraphic
        {
            get => _spriteGraphic;
            set
            {
                // Only a different graphic is taken; it gets a normalized rect transform, and the
                // vertices are marked dirty so the tags fill it on the next update.
                if (_spriteGraphic != value)
                {
                    _spriteGraphic = value;
                    UIUtiltiy.NormalizeRectTransform(_spriteGraphic.rectTransform);
                    SetVerticesDirty();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (_spriteGraphic)
            {
                UIUtiltiy.NormalizeRectTransform(_spriteGraphic.rectTransform);
            }
        }

        protected override void OnEnable()
        {
            // Mirrors OnDisable, which turns the sprite graphic off, so sprite tags show only
            // while this text is enabled.
            if (_spriteGraphic)
            {
                _spriteGraphic.enabled = true;
            }

            base.OnEnable();
        }

        /// <summary>
        /// Returns cached markup when m_Text equals the string last parsed, so repeated layout and
        /// mesh calls parse once. Empty text, or text with rich text turned off, yields itself as
        /// markup and no tags.
        /// </summary>
        private string make_tags()
        {
            if (m_Text == _rtext)
            {
                return _html;
            }

            // Cleared first so the plain-text path below leaves no stale tags from the previous
            // text.
            _tags = ZeroBuffer<ITextTag>.Buffer;
            if (string.IsNullOrEmpty(m_Text) || !supportRichText)
            {
                _rtext = m_Text;
                _html = m_Text;
                return _html;
            }

            // The parser returns the display string and hands the tag objects back through the out
            // argument.
            _html = HtmlParser.Parse(this, m_Text, out var mts);
            _tags = mts;
            _rtext = m_Text;
            return _html;
        }

        /// <summary>
        /// Scratch quad reused by draw_text, so building a mesh allocates no vertex arrays.
        /// </summary>
        private readonly UIVertex[] _temp_verts = new UIVertex[4];


        /// <summary>
        /// True when every tag reports its asset ready, and true for an empty tag array.
        /// </summary>
        private bool asset_ready()
        {
            for (int i = 0; i < _tags.Length; i++)
            {
                if (!_tags[i].isAssetReady)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Text without tags takes the stock Text path. Text with tags draws the glyphs from the
        /// markup, lets each tag add geometry, and then either restarts asset loading or schedules
        /// the movie pass.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                vh.Clear();
                return;
            }

            make_tags();
            if (_tags.Length == 0)
            {
                base.OnPopulateMesh(vh);
            }
            else
            {
                draw_text(vh, _html);

                for (int i = 0; i < _tags.Length; i++)
                {
                    _tags[i].FillTextMesh(vh);
                }

                if (!asset_ready())
                {
                    // Any earlier loading coroutine is stopped first, so only one load_process
                    // runs at a time.
                    stop_loading();
                    _loading = StartCoroutine(load_process());
                }
                else StartCoroutine(draw_movie());
            }
        }


        public override void SetVerticesDirty()
        {
            // An inactive text skips both the base dirtying and the graphic refill until it is
            // active again.
            if (!IsActive()) return;
            base.SetVerticesDirty();
            make_tags();
            if (asset_ready())
            {
                // Old movie children are returned to the pool before the tags refill the sprite
                // graphic, so a rebuild starts from an empty container.
                clear_movie();
                using (PSpriteGraphic_Dll.Guard g = new PSpriteGraphic_Dll.Guard(_spriteGraphic))
                {
                    for (int i = 0; i < _tags.Length; i++)
                    {
                        _tags[i].FillGraphic();
                    }
                }
            }
        }

        Coroutine _loading;

        /// <summary>
        /// Loads missing assets one tag after another, advancing each loader one step per frame.
        /// After one more frame it dirties the vertices, which leads to a mesh rebuild that now
        /// finds the assets ready.
        /// </summary>
        private System.Collections.IEnumerator load_process()
        {
            for (int i = 0; i < _tags.Length; i++)
            {
                if (_tags[i].isAssetReady) continue;
                var e = _tags[i].LoadAsset();
                while (e.MoveNext())
                {
                    yield return null;
                }
            }

            yield return null;
            SetVerticesDirty();
        }

        private RectTransform _movieContent;

        private System.Collections.IEnumerator draw_movie()
        {
            if (!IsActive()) yield break;
            // Waits until end of frame, after the current mesh pass has finished.
            yield return pure.utils.task.Yielders.endOfFrame;
            if (!_movieContent)
            {
                // The container is created on first use and parented under this text without
                // changing its local layout; its hide flags keep it out of saved scenes and
                // builds.
                _movieContent = UIUtiltiy.GetUIContainer(HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild);
                _movieContent.SetParent(rectTransform, false);
            }

            for (int i = 0; i < _tags.Length; i++)
            {
                _tags[i].FillMovie(_movieContent);
            }
        }

        private void clear_movie()
        {
            if (!_movieContent) return;
            // Each child is detached before going back to the pool, so childCount drops on every
            // pass and the loop ends.
            while (_movieContent.childCount > 0)
            {
                var ch = _movieContent.GetChild(0).gameObject;
                ch.transform.SetParent(null, false);
                GameObjectPool.Back(ch);
            }
        }

        protected override void OnDisable()
        {
            clear_movie();
            stop_loading();
            StopAllCoroutines();
            // Clearing _rtext breaks the cache match, so the next make_tags reparses, whatever
            // m_Text holds.
            _rtext = null;
            _tags = ZeroBuffer<ITextTag>.Buffer;
            if (_spriteGraphic)
            {
                _spriteGraphic.enabled = false;
            }

            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            clear_movie();
            base.OnDestroy();
        }

        #region event

        private void stop_loading()
        {
            if (_loading != null) StopCoroutine(_loading);
            _loading = null;
        }

        public class TextEvent : UnityEvent<string>
        {
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData evt)
        {
            if (_tags == null || _tags.Length == 0) return;
            Vector2 local;
            // Converts the screen point into this rect's local space, the space that each tag's
            // HitTest checks.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, evt.position, evt.pressEventCamera,
                out local);
            for (int i = 0; i < _tags.Length; i++)
            {
                // Every tag under the point fires, so overlapping tags raise several events. The
                // payload joins the tag index and its data, for example "2 | item".
                if (_tags[i].HitTest(local))
                {
                    _events.Invoke(name, $"{i} | {_tags[i].data}");
                }
            }
        }

        void IEventDispatcher<string, string>.AddListener(System.Action<string, string> action)
        {
            _events.AddListener(action);
        }

        void IEventDispatcher<string, string>.RemoveListener(System.Action<string, string> action)
        {
            _events.RemoveListener(action);
        }

        void ILuaEvent.AddListener(LuaFunction call)
        {
            _events.AddListener(call.Cast<System.Action<string, string>>());
        }

        void ILuaEvent.RemoveListener(LuaFunction call)
        {
            _events.RemoveListener(call.Cast<System.Action<string, string>>());
        }

        void pure.utils.events.simple.IEventInvoker.RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        #endregion

        private SimpleEvent<string, string> _events = new SimpleEvent<string, string>();


        /// <summary>
        /// Builds the glyph mesh from the given string instead of m_Text. It scales vertices to
        /// units, snaps them to the pixel grid, and emits them in groups of four as quads.
        /// </summary>
        private void draw_text(UnityEngine.UI.VertexHelper toFill, string str)
        {
            if (font == null)
                return;

            // We don't care if we the font Texture changes while we are doing our Update.
            // The end result of cachedTextGenerator will be valid for this instance.
            // Otherwise we will get a callback later when invalid, and update again.
            m_DisableFontTextureRebuiltCallback = true;

            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);
            // Generation uses the current rect size as its extents, so wrapping and alignment
            // follow the rect.
            cachedTextGenerator.PopulateWithErrors(str, settings, gameObject);

            // Apply the offset to the vertices
            IList<UIVertex> verts = cachedTextGenerator.verts;
            float unitsPerPixel = 1 / pixelsPerUnit;
            int vertCount = verts.Count;

            if (vertCount <= 0)
            {
                toFill.Clear();
                return;
            }

            Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
            // The shift that moves the first vertex onto a pixel; it is applied to all vertices.
            // For example, a first vertex at 10.3 units that snaps to 10 gives an offset of -0.3.
            roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;

            toFill.Clear();
            if (roundingOffset != Vector2.zero)
            {
                for (int i = 0; i < vertCount; ++i)
                {
                    // i & 3 cycles 0, 1, 2, 3, so a quad is sent at every fourth vertex and a
                    // trailing partial group is never emitted.
                    int tempVertsIndex = i & 3;
                    _temp_verts[tempVertsIndex] = verts[i];
                    _temp_verts[tempVertsIndex].position *= unitsPerPixel;
                    _temp_verts[tempVertsIndex].position.x += roundingOffset.x;
                    _temp_verts[tempVertsIndex].position.y += roundingOffset.y;
                    if (tempVertsIndex == 3)
                        toFill.AddUIVertexQuad(_temp_verts);
                }
            }
            else
            {
                for (int i = 0; i < vertCount; ++i)
                {
                    int tempVertsIndex = i & 3;
                    _temp_verts[tempVertsIndex] = verts[i];
                    _temp_verts[tempVertsIndex].position *= unitsPerPixel;
                    if (tempVertsIndex == 3)
                        toFill.AddUIVertexQuad(_temp_verts);
                }
            }

            m_DisableFontTextureRebuiltCallback = false;
        }
    }
}
