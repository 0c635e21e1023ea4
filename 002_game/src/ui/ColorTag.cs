/*
 * Handles color markup for the rich-text field. Parse searches the whole input for a color
 * element, ignoring pos. On a match it appends the full input, with HtmlParser.ReplaceSpace
 * applied, and advances pos by the inner text length. The drawing, hit-test and asset-loading
 * members do nothing, and isAssetReady is always true.
 */
using System.Collections;
using System.Text;
using System.Collections.Generic;
using pure.ui;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using pure.utils.color;
using pure.database.structure;

namespace game.ui
{
    class ColorTag : ITextTag
    {
        string ITextTag.data
        {
            get { return string.Empty; }
        }

        void ITextTag.SetHost(PRichText_Dll field) { }

        private static readonly Regex reg = new Regex("<color([^>]*)>([^<]*)</color>");

        bool ITextTag.Parse(string str, ref int pos, StringBuilder full)
        {
            var m = reg.Match(str);
            if (!m.Success)
            {
                return false;
            }
            full.Append(HtmlParser.ReplaceSpace(str));
            // Example: for "<color=red>ab</color>" group 2 is "ab", so pos advances by 2, the
            // visible text length rather than the markup length.
            pos+=m.Groups[2].Value.Length;
            return true;
        }

        void ITextTag.FillTextMesh(VertexHelper toFill) { }

        void ITextTag.FillGraphic() { }

        void ITextTag.FillMovie(RectTransform container) { }

        bool ITextTag.HitTest(Vector2 position)
        {
            return false;
        }

        bool ITextTag.isAssetReady
        {
            get { return true; }
        }

        IEnumerator ITextTag.LoadAsset()
        {
            yield break;
        }

        void ITextTag.Exit() { }
    }
}
