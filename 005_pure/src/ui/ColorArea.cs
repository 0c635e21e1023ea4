using UnityEngine;

namespace pure.ui
{
    /// <summary>
    /// One band of a text gradient: colour a at the bottom edge of rect, b at the top, in gradient
    /// space; contours holds the band's four corners mapped into text space (bottom-left,
    /// bottom-right, top-right, top-left).
    /// </summary>
    public class ColorArea
    {
        public Color a;
        public Color b;
        public Rect rect;
        public readonly Vector2[] contours = new Vector2[4];

        /// <summary>
        /// The colour at a text-space position: inv maps it back into gradient space, where its
        /// height within rect (clamped to the band) blends a to b.
        /// </summary>
        public Color Caculate(Vector2 pos, Matrix4x4 inv)
        {
            var p = inv.MultiplyPoint(pos);
            var t = rect.height != 0 ? (p.y - rect.y) / rect.height : 0f;
            return Color.Lerp(a, b, Mathf.Clamp01(t));
        }
    }
}
