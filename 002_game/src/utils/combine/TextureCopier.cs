using UnityEngine;

namespace game.utils.combine
{
    /// <summary>
    /// Copies textures into regions of an atlas texture.
    /// </summary>
    internal static class TextureCopier
    {
        /// <summary>
        /// Copies src into dst at rect's position, clipped to rect's size and to both textures.
        /// </summary>
        internal static void GraphicBlit(Rect rect, Texture2D src, RenderTexture dst)
        {
            int x = Mathf.Max(0, (int)rect.x);
            int y = Mathf.Max(0, (int)rect.y);
            int w = Mathf.Min(Mathf.Min((int)rect.width, src.width), dst.width - x);
            int h = Mathf.Min(Mathf.Min((int)rect.height, src.height), dst.height - y);
            if (w <= 0 || h <= 0) return;
            Graphics.CopyTexture(src, 0, 0, 0, 0, w, h, dst, 0, 0, x, y);
        }
    }
}
