/*
 * Handles `<quad name=... />` icon tags. Parse copies the tag unchanged into the output, so the
 * text generator reserves one character slot for it. It also reads position attributes and looks
 * the name up as an icon file. LoadAsset loads the sprite; FillTextMesh reads the reserved quad's
 * rectangle; FillGraphic registers the tag with the host's sprite graphic, and Fill writes the
 * sprite quad at that rectangle.
 */
namespace game.ui
{
    using System.Text;
    using System.Text.RegularExpressions;

    using game.manager;
    using pure.assetdb;
    using pure.ui;
    using pure.utils.color;
    using pure.utils.debug;

    using UnityEngine;
    using UnityEngine.Networking;
    using UnityEngine.UI;

    internal class ImageTag : ITextTag
    {
        public ImageTag()
        {
        }
        /// <summary>
        /// Group 1 is the icon name, with optional quotes. Group 2 is the remaining attribute text
        /// up to '/&gt;', which HtmlPosition.Read parses.
        /// </summary>
        private static readonly Regex reg_quad = new Regex("<quad[ \\t]+name=[\"]*([^ \">\\t]+)[\"]*[ \\t]*([^/>]*)/>");

        public string data { get; private set; }

        private int _picIndex;

        private string _name;

        private PRichText_Dll _field;

        private PSpriteGraphic_Dll _graphic;

        private bool _hasAsset;

        private Sprite _sprite;

        private string _file;

        private Rect _renderRect;

        private HtmlPosition _hpos;

        public Sprite GetSprite()
        {
            return this._sprite;
        }

        void ITextTag.SetHost(PRichText_Dll field)
        {
            this._field = field;
            this._graphic = this._field.spriteGraphic;
        }

        bool ITextTag.Parse(string str, ref int pos, StringBuilder full)
        {
            Match m = ImageTag.reg_quad.Match(str);
            if (!m.Success)
            {
                return false;
            }
            // The tag counts as one character, so pos advances by exactly one below.
            this._picIndex = pos;
            this.data = str;
            full.Append(str);
            this._name = m.Groups[1].Value;
            this._hpos = HtmlPosition.Read(m.Groups[2].Value);
            IconType iconType;
            // An unknown name leaves _hasAsset false, so LoadAsset does nothing and isAssetReady
            // reports true at once.
            this._hasAsset = IconUtils.TryGet(this._name, out this._file, out iconType);
            pos++;
            return true;
        }

        void ITextTag.FillTextMesh(VertexHelper toFill)
        {
            HtmlPosition.ReadQuad(this._picIndex, this._hpos, toFill, out this._renderRect);
        }

        /// <summary>
        /// Appends four corners with the sprite's outer uv, then two triangles indexed from the
        /// vertex count before the call. For example, with 8 existing vertices the triangles are
        /// (8,9,10) and (8,10,11), so several tags can share one VertexHelper.
        /// </summary>
        public void Fill(VertexHelper toFill)
        {
            int curVerts = toFill.currentVertCount;
            Vector4 uv = UnityEngine.Sprites.DataUtility.GetOuterUV(this._sprite);
            toFill.AddVert(new Vector3(this._renderRect.x, this._renderRect.y, 0f), Color.white, new Vector2( uv.x,uv.y));
            toFill.AddVert(new Vector3(this._renderRect.xMax, this._renderRect.y, 0f), Color.white, new Vector2(uv.z, uv.y));
            toFill.AddVert(new Vector3(this._renderRect.xMax, this._renderRect.yMax, 0f), Color.white, new Vector2(uv.z, uv.w));
            toFill.AddVert(new Vector3(this._renderRect.x, this._renderRect.yMax, 0f), Color.white, new Vector2(uv.x, uv.w));
            toFill.AddTriangle(curVerts, curVerts + 1, curVerts + 2);
            toFill.AddTriangle(curVerts, curVerts + 2, curVerts + 3);
        }

        /// <summary>
        /// _graphic comes from the host in SetHost, so SetHost must run first for anything to be
        /// registered.
        /// </summary>
        void ITextTag.FillGraphic()
        {
            if (this._graphic)
            {
                this._graphic.Add(this);
            }
        }

        void ITextTag.FillMovie(RectTransform a)
        {
        }

        bool ITextTag.HitTest(Vector2 position)
        {
            return this._renderRect.Contains(position);
        }

        /// <summary>
        /// Ready once the sprite is loaded, or when there is nothing to load.
        /// </summary>
        bool ITextTag.isAssetReady
        {
            get { return (this._sprite) ? true : !this._hasAsset; }
        }

        System.Collections.IEnumerator ITextTag.LoadAsset()
        {
            if (!this._hasAsset)
            {
                yield break;
            }
            if (!this._sprite)
            {
                // The loader is polled once per frame until done. The sprite is kept for the life
                // of the instance and not reloaded on later calls.
                IAssetLoader<Sprite> loader = AssetUtils.Load<Sprite>(this._file, AssetLife.KeepForever);
                while (!loader.isDone)
                {
                    yield return null;
                }
                this._sprite = loader.asset;
            }
        }

        void ITextTag.Exit()
        {
            this._field = null;
            this._graphic = null;
        }
    }
}
