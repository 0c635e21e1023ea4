using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace game.ui
{
    /// <summary>
    /// 富文本标签接口
    /// </summary>
    public interface ITextTag
    {
        void SetHost(PRichText_Dll field);
        void Exit();

        /// <summary>
        /// 解析字符串
        /// </summary>
        bool Parse(string str, ref int pos, StringBuilder full);

        /// <summary>
        /// 输出 TextMesh
        /// </summary>
        void FillTextMesh(VertexHelper toFill);

        /// <summary>
        /// 输出 Graphic
        /// </summary>
        void FillGraphic();

        /// <summary>
        /// 输出 Movie
        /// </summary>
        void FillMovie(RectTransform container);

        bool HitTest(Vector2 position);

        string data { get; }
        bool isAssetReady { get; }
        /// <summary>
        /// Runs as a coroutine that loads the asset; check isAssetReady before filling output.
        /// </summary>
        System.Collections.IEnumerator LoadAsset();
    }
}
