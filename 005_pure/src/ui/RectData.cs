/*
 * Snapshots a RectTransform's layout values into a plain object and writes them back later, with
 * Restore taking what Cache returned.
 */
using UnityEngine;

namespace pure.ui
{
    public class RectData
    {
        public Vector2 anchorMax;
        public Vector2 anchorMin;
        public Vector2 anchorPosition;
        public Vector2 pivot;
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector3 scale;
        public Vector3 rotate;

        /// <summary>
        /// Returns null for a null or destroyed transform. Rotation is stored as local Euler
        /// angles, so Restore reapplies angles rather than the original rotation value.
        /// </summary>
        public static RectData Cache(RectTransform r)
        {
            if (!r) return null;
            return new RectData()
            {
                anchorMax = r.anchorMax,
                anchorMin = r.anchorMin,
                anchorPosition = r.anchoredPosition,
                pivot = r.pivot,
                sizeDelta = r.sizeDelta,
                offsetMax = r.offsetMax,
                offsetMin = r.offsetMin,
                scale = r.localScale,
                rotate = r.localEulerAngles
            };
        }

        public static void Restore(RectTransform r, RectData d)
        {
            // A missing transform or snapshot makes this a no-op.
            if (!r || d == null) return;
            r.anchorMax = d.anchorMax;
            r.anchorMin = d.anchorMin;
            r.anchoredPosition = d.anchorPosition;
            r.pivot = d.pivot;
            r.sizeDelta = d.sizeDelta;
            // The offsets are written after anchors, position, pivot and size, so they decide the
            // final edges if they disagree with those values.
            r.offsetMax = d.offsetMax;
            r.offsetMin = d.offsetMin;
            r.localScale = d.scale;
            r.localEulerAngles = d.rotate;
        }
    }
}
