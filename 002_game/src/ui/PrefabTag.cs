/*
 * Handles `<prefab name=... />` tags by embedding a UI prefab in rich text. Parse rewrites the tag
 * as a quad so one character slot is reserved, and resolves the name to a file. LoadAsset loads
 * the prefab. FillTextMesh reads the reserved rectangle, and FillMovie places a pooled instance
 * over it. The tag needs no host, and Exit returns the instance to the pool.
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

    internal class PrefabTag : ITextTag
    {
        public PrefabTag()
        {
        }
        private static readonly Regex reg_movie = new Regex("<prefab[ \\t]+name=[\"]*([^ \">\\t]+)[\"]*[ \\t]([^>]*)/>");

        private static UIVertex tempVerts;

        private int _picIndex;

        private string _name;

        private RectTransform _unit;

        private HtmlPosition _hpos;

        private bool _asset_ok;

        private string _file;

        private GameObject _prefab;

        private Rect _renderRect;

        private string _data;

        void ITextTag.SetHost(PRichText_Dll field)
        {
        }

        void ITextTag.FillGraphic()
        {
        }

        bool ITextTag.Parse(string str, ref int pos, StringBuilder full)
        {
            Match m = PrefabTag.reg_movie.Match(str);
            if (!m.Success)
            {
                return false;
            }

            this._data = str;
            // Every occurrence of "prefab" is replaced, including one inside the name; _name is
            // still taken from the original match.
            full.Append(str.Replace("prefab", "quad"));
            this._picIndex = pos;
            pos++;
            this._name = m.Groups[1].Value;
            this._hpos = HtmlPosition.Read(m.Groups[2].Value);
            this._asset_ok = PrefabLoader.ParseFile(this._name, out this._file, false);
            return true;
        }

        void ITextTag.FillTextMesh(VertexHelper toFill)
        {
            HtmlPosition.ReadQuad(this._picIndex, this._hpos, toFill, out this._renderRect);
        }

        /// <summary>
        /// If the prefab is not loaded yet, nothing is placed, and LoadAsset does not place it
        /// later. The anchor and pivot setup matches MovieTag, so the rectangle's lower-left corner
        /// is placed relative to the container's center.
        /// </summary>
        void ITextTag.FillMovie(RectTransform container)
        {
            if (!this._prefab)
            {
                return;
            }
            GameObject val = GameObjectPool.Get(this._prefab, LifeMode.LongLife);
            if (!val)
            {
                return;
            }
            this._unit = val.GetComponent<RectTransform>();
            this._unit.anchorMax = (this._unit.anchorMin = Vector2.one * 0.5f);
            this._unit.pivot = Vector2.zero;
            this._unit.anchoredPosition = this._renderRect.position;
            this._unit.sizeDelta = this._renderRect.size;
            this._unit.SetParent(container, false);
            val.SetActive(true);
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
            get { return (this._prefab) ? true : !this._asset_ok; }
        }

        /// <summary>
        /// Steps the loader's enumerator and yields one frame for each step, then takes the prefab.
        /// It is skipped when the name did not resolve or the prefab is already loaded.
        /// </summary>
        System.Collections.IEnumerator ITextTag.LoadAsset()
        {
            if (!this._asset_ok)
            {
                yield break;
            }
            if (!this._prefab)
            {
                PrefabLoader loader = new PrefabLoader();
                System.Collections.IEnumerator e = loader.Load(this._file, AssetLife.KeepForever);
                while (e.MoveNext())
                {
                    yield return null;
                }
                this._prefab = loader.prefab;
            }
        }

        /// <summary>
        /// Only the placed instance is returned to the pool; the loaded prefab stays cached for the
        /// next FillMovie.
        /// </summary>
        void ITextTag.Exit()
        {
            if (this._unit)
                GameObjectPool.Back(this._unit.gameObject);
            this._unit = null;
        }
    }
}
