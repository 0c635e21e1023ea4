/*
 * Extension methods that build pooled TweenLite tweens on a material's color. Each starts and ends
 * at the current value with a one-second duration, so callers must still set an end value.
 */
using pure.utils.tween;
using pure.utils.tween.extension;
using UnityEngine;

namespace pure.utils.tween.extension
{
    public static class TweenMaterialExtensions
    {
        public static TweenLite<float> TweenAlpha(this Material mat)
        {
            TweenAssignmentCallback<float> func = (o) =>
            {
                // Color is a struct, so the alpha is changed on a copy, which is then written back
                // to the material.
                var c = mat.color;
                c.a = (o);
                mat.color = (c);
            };
            var start = mat.color.a;
            return TweenLite<float>.Obtain().SetStartValue(start).SetEndValue(start).SetDuration(1f).OnExecute(func);
        }
        public static TweenLite<Color> TweenColor(this Material mat)
        {
            var start = mat.color;
            return TweenLite<Color>.Obtain().SetStartValue(start).SetEndValue(start).SetDuration(1f).OnExecute(o => mat.color = o);
        }

    }
}
