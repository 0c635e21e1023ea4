/*
 * Names the easing curves a tween can pick. TweenEasingFunctions.GetFunction turns each name into
 * its function, and Linear, Curve and any unlisted value all give Linear. The xLua attributes let
 * Lua scripts pass these values.
 */
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动曲线类型；Curve 使用缓动自带的 AnimationCurve
    /// </summary>
    [GCOptimize]
    [LuaCallCSharp]
    public enum EaseType
    {
        Linear,
        Bounce,
        BackEaseIn,
        BackEaseOut,
        BackEaseInOut,
        CircEaseIn,
        CircEaseOut,
        CircEaseInOut,
        CubicEaseIn,
        CubicEaseOut,
        CubicEaseInOut,
        ExpoEaseIn,
        ExpoEaseOut,
        ExpoEaseInOut,
        QuadEaseIn,
        QuadEaseOut,
        QuadEaseInOut,
        QuartEaseIn,
        QuartEaseOut,
        QuartEaseInOut,
        QuintEaseIn,
        QuintEaseOut,
        QuintEaseInOut,
        SineEaseIn,
        SineEaseOut,
        SineEaseInOut,
        Spring,
        Curve,
    }
}
