using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// Helpers for UI graphics that build their own vertices.
    /// </summary>
    public static class GraphicTools
    {
        /// <summary>
        /// The uv of a point, mapping rect linearly onto the uv rect: rect's corners give uv's
        /// corners (rect of size 0 on an axis gives uv's min there).
        /// </summary>
        public static Vector2 TransferUV(Vector2 pos, Rect rect, Rect uv)
        {
            float x = rect.width != 0f ? (pos.x - rect.x) / rect.width : 0f;
            float y = rect.height != 0f ? (pos.y - rect.y) / rect.height : 0f;
            return new Vector2(uv.x + x * uv.width, uv.y + y * uv.height);
        }
    }
}
