/*
 * Extension methods on RectTransform that build pooled tweens driving anchoredPosition, exposed to
 * Lua through the LuaCallCSharp attribute. TweenPosition takes the current position as both start
 * and end, with a one-second duration; TweenMoveFrom and TweenMoveTo each override one end of it.
 * The TweenPath overloads default to a LINE path with no rotation and feed the waypoints to a
 * PathInterpolator. ShakePosition starts a TweenShake at the current position.
 */
using pure.utils.tween;
using pure.utils.tween.calc;
using pure.utils.tween.extension;
using UnityEngine;
using XLua;
namespace pure.utils.tween.extension
{
    [LuaCallCSharp]
    public static class TweenRectTransformExtentions
    {
        public static TweenShake ShakePosition(this RectTransform transform)
        {
            // The Vector2 position widens to a Vector3 with z set to 0, and the callback's Vector3
            // narrows back, dropping z.
            return TweenShake.Obtain().SetStartValue(transform.anchoredPosition).SetMagnitude(0.1f).SetDuration(1f).SetSpeed(10).OnExcute(o => transform.anchoredPosition = (o));
        }

        /// <summary>
        /// 缓动的起始位置
        /// </summary>
        public static TweenLite<Vector2> TweenMoveFrom(this RectTransform transform, Vector2 startPosition)
        {
            // The end stays at the current position, so the tween runs from startPosition back to
            // where the transform is now.
            return transform.TweenPosition().SetStartValue(startPosition);
        }
        /// <summary>
        /// 缓动的终止位置
        /// </summary>
        public static TweenLite<Vector2> TweenMoveTo(this RectTransform transform, Vector2 endPosition)
        {
            return transform.TweenPosition().SetEndValue(endPosition);
        }

        /// <summary>
        /// 移动到指定的位置
        /// </summary>
        public static TweenLite<Vector2> TweenPosition(this RectTransform transform)
        {
            var start = transform.anchoredPosition;
            return TweenLite<Vector2>.Obtain().SetStartValue(start).SetEndValue(start).SetDuration(1f).OnExecute(o => transform.anchoredPosition = o);
        }

        /// <summary>
        /// 沿着一个路径移动
        /// </summary>
        public static TweenLite<Vector3> TweenPath(this RectTransform transform, Vector3[] path)
        {
            return transform.TweenPath(path, EasePathType.LINE);
        }

        /// <summary>
        /// 沿着一个路径移动
        /// </summary>
        public static TweenLite<Vector3> TweenPath(this RectTransform transform, Vector3[] path, EasePathType pathType)
        {
            return transform.TweenPath(path, pathType, false);
        }

        /// <summary>
        /// 沿着一个路径移动
        /// </summary>
        public static TweenLite<Vector3> TweenPath(this RectTransform transform, Vector3[] path, EasePathType pathType, bool updateRotation)
        {
            // The first and last waypoints become the start and end values, so path needs at least
            // one element; an empty array throws on path[0].
            return TweenLite<Vector3>
                .Obtain()
                .SetInterpolator(new PathInterpolator()
                {
                    waypoints = path,
                    pathType = pathType,
                })
                .SetStartValue(path[0])
                .SetEndValue(path[path.Length - 1])
                .SetDuration(1f)
                .OnExecute(o =>
                {
                    // The old position is read before the write so the direction of travel can be
                    // derived.
                    var old = transform.anchoredPosition;
                    transform.anchoredPosition = o;
                    // Rotation is skipped when the position did not change, because a zero
                    // direction gives no look rotation.
                    if (updateRotation && o != (Vector3)old)
                    {
                        var rotation = transform.rotation;
                        // Turns the world rotation to face the direction of travel between the
                        // previous and new positions.
                        rotation.SetLookRotation(o - (Vector3)old);
                        transform.rotation = rotation;
                    }
                });
        }

    }
}
