/*
 * Handles `<movie name=... />` tags as animated icons. Parse rewrites the tag as a quad so the
 * text reserves one slot, and accepts the name only when its icon type is Movie. LoadAsset fetches
 * the sprite collection. FillTextMesh reads the reserved rectangle, and FillMovie places a pooled
 * copy of the host's talkIcon over it and plays it. Exit stops the clip and returns the instance
 * to the pool.
 */
namespace game.ui
{
    using System.Text;
    using System.Text.RegularExpressions;

    using pure.assetdb;
    using pure.ui;
    using pure.utils.debug;
    using pure.utils.memory;

    using UnityEngine;
    using UnityEngine.UI;

    internal class MovieTag : ITextTag
    {
        public MovieTag()
        {
        }
        /// <summary>
        /// Unlike the quad pattern, this one requires one space or tab after the name before the
        /// position attributes.
        /// </summary>
        private static readonly Regex reg_movie = new Regex("<movie[ \\t]+name=[\"]*([^ \">\\t]+)[\"]*[ \\t]([^>]*)/>");

        private static UIVertex tempVerts;

        private int _picIndex;

        private string _name;

        private PRichText_Dll _field;

        private RectTransform _unit;

        private PMovieClip_Dll _movie;

        private HtmlPosition _hpos;

        private bool _asset_ok;

        private string _file;

        private SpriteCollection_Dll _sprite;

        private Rect _renderRect;

        private string _data;

        void ITextTag.SetHost(PRichText_Dll field)
        {
            this._field = field;
        }

        bool ITextTag.Parse(string str, ref int pos, StringBuilder full)
        {
            Match m = MovieTag.reg_movie.Match(str);
            if (!m.Success)
            {
                return false;
            }
            this._data = str;
            // Replace changes every occurrence of "movie", including one inside the name, but
            // _name below comes from the original match.
            full.Append(str.Replace("movie", "quad"));
            this._picIndex = pos;
            pos++;
            this._name = m.Groups[1].Value;
            this._hpos = HtmlPosition.Read(m.Groups[2].Value);
            IconType iconType;
            // A name that exists but is not a Movie icon also counts as having no asset.
            this._asset_ok = (IconUtils.TryGet(this._name, out this._file, out iconType) && iconType == IconType.Movie);
            return true;
        }

        void ITextTag.FillTextMesh(VertexHelper toFill)
        {
            HtmlPosition.ReadQuad(this._picIndex, this._hpos, toFill, out this._renderRect);
        }

        void ITextTag.FillGraphic()
        {
        }

        /// <summary>
        /// The host must be set, because _field is read without a null check. The clip gets the
        /// current _sprite, which can still be null; LoadAsset assigns it later if loading finishes
        /// after placement.
        /// </summary>
        void ITextTag.FillMovie(RectTransform container)
        {
            if (!this._field.talkIcon)
            {
                return;
            }
            if (!this._field.talkIcon.GetComponent<PMovieClip_Dll>())
            {
                GlobalLogger.Error(string.Format("{0} has no Icon component", this._field.talkIcon.name));
                return;
            }
            GameObject val = GameObjectPool.Get(this._field.talkIcon, LifeMode.LongLife);
            if (!val)
            {
                return;
            }
            this._unit = val.GetComponent<RectTransform>();
            // Anchors at the container's center with a bottom-left pivot, so anchoredPosition puts
            // the rectangle's lower-left corner at _renderRect.position, measured from the
            // container's center.
            this._unit.anchorMax = (this._unit.anchorMin = Vector2.one * 0.5f);
            this._unit.pivot = Vector2.zero;
            this._unit.anchoredPosition = this._renderRect.position;
            this._unit.sizeDelta = this._renderRect.size;
            this._unit.SetParent(container, false);
            val.SetActive(true);
            this._movie = val.GetComponent<PMovieClip_Dll>();
            this._movie.asset = this._sprite;
            this._movie.Play();
        }

        bool ITextTag.HitTest(Vector2 position)
        {
            return this._renderRect.Contains(position);
        }

        string ITextTag.data
        {
            get { return this._data; }
        }

        bool ITextTag.isAssetReady
        {
            get { return (this._sprite) ? true : !this._asset_ok; }
        }

        System.Collections.IEnumerator ITextTag.LoadAsset()
        {
            if (!this._asset_ok)
            {
                yield break;
            }
            if (!this._sprite)
            {
                IAssetLoader<ScriptableObject> loader = AssetUtils.LoadAsset<SpriteCollection_Dll>(this._file, AssetLife.KeepForever);
                while (!loader.isDone)
                {
                    yield return null;
                }
                this._sprite = (SpriteCollection_Dll)loader.asset;
            }
            // Covers the case where FillMovie placed the clip before the collection had finished
            // loading.
            if (this._movie)
            {
                this._movie.asset = this._sprite;
            }
        }

        /// <summary>
        /// The clip is stopped and its asset cleared before the object goes back to the pool, so a
        /// reused instance does not keep this tag's animation.
        /// </summary>
        void ITextTag.Exit()
        {
            this._field = null;
            if (this._movie)
            {
                this._movie.Stop();
                this._movie.asset = null;
            }
            if (this._unit)
                GameObjectPool.Back(this._unit.gameObject);
            this._unit = null;
            this._movie = null;
        }
    }
}
