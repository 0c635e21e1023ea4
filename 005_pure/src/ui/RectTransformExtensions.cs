/*
 * Computes where a RectTransform sits inside its parent or root canvas, and moves elements to sit
 * beside a point or another element while staying on the canvas. GetLocalRect and GetBoundInParent
 * rebuild the child's lower-left corner from anchors, pivot and offsets, measured from the
 * parent's lower-left corner; GetDistanceTo builds on GetLocalRect. GetScreenBounds maps a rect
 * into root-canvas units with the canvas's lower-left corner as origin, and GetBounds and the
 * public Snap overloads start from that space. Each Snap path passes through
 * interal_adjust_postion, which picks a side and clamps to the canvas. The flags in dectect_max
 * are static state rewritten by every GetDistanceTo call.
 */
using pure.utils.mathTools;
using pure.utils;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Object = UnityEngine.Object;

namespace pure.ui
{
    [LuaCallCSharp]
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Returns the rect's size with its position set to the lower-left corner in parent space,
        /// measured from the parent's lower-left corner rather than its pivot. Example on one axis:
        /// parent width 200, both anchors 0.5, pivot 0.5, width 50 and anchoredPosition 10 give
        /// 0.5*200 - 0.5*50 + 10 = 85.
        /// </summary>
        public static Rect GetLocalRect(this RectTransform transform)
        {
            var parent = transform.parent as RectTransform;

            var pivotRect = transform.rect;

            // Without a RectTransform parent, the rect keeps Unity's pivot-relative position.
            if (!parent || parent == null)
            {
                return pivotRect;
            }

            var parentSize = parent.rect.size;
            var pivotSize = transform.rect.size;
            var pivot = transform.pivot;
            var anchoral = transform.anchoredPosition;

            var anchorMin = transform.anchorMin;
            var anchorMax = transform.anchorMax;

            // This midpoint is only scratch; the loop below overwrites both components.
            var anchor = anchorMin + (anchorMax - anchorMin) * 0.5f;
            var position = Vector2.zero;

            var sizeDelta = transform.sizeDelta;
            for (int i = 0; i < 2; i++)
            {
                // An axis counts as stretched when its anchors differ by more than 0.0001. In that
                // case sizeDelta is relative to the anchor span, so the lower anchor and
                // sizeDelta*pivot locate the corner.
                var stretch = Mathf.Abs(anchorMin[i] - anchorMax[i]) > 0.0001f;
                if (stretch)
                {
                    // This equals anchorMin*parentSize + offsetMin, because offsetMin is
                    // anchoredPosition - sizeDelta*pivot.
                    anchor[i] = anchorMin[i] * parentSize[i] - sizeDelta[i] * pivot[i];
                    position[i] = anchoral[i] + anchor[i];
                }
                else
                {
                    // With equal anchors, the anchor point is anchorMin*parentSize and the corner
                    // lies pivot*size below the pivot.
                    anchor[i] = (anchorMin[i] + (anchorMax[i] - anchorMin[i]) * 0.5f) * parentSize[i] - pivot[i] * pivotSize[i];
                    position[i] = anchoral[i] + anchor[i];
                }
            }

            pivotRect.position = position;
            return pivotRect;
        }

        /// <summary>
        /// Per-axis flags filled at the start of each GetDistanceTo call; true means the distance
        /// is measured from the far edge (Right or Top).
        /// </summary>
        private static readonly bool[] dectect_max = new bool[] { false, false };

        /// <summary>
        /// Returns, per axis, the gap between the element and the chosen parent edge. Any edgeX
        /// other than Right, and any edgeY other than Top, measures from the left or bottom.
        /// Example: with parent width 200 and the element spanning 85 to 135, Right gives 200 - 135
        /// = 65 and Left gives 85.
        /// </summary>
        public static Vector2 GetDistanceTo(this RectTransform transform, RectTransform.Edge edgeX, RectTransform.Edge edgeY)
        {
            dectect_max[0] = edgeX == RectTransform.Edge.Right;
            dectect_max[1] = edgeY == RectTransform.Edge.Top;
            var parent = transform.parent as RectTransform;

            // Zero is returned when the parent is not a RectTransform.
            if (!parent || parent == null)
            {
                return Vector2.zero;
            }

            var parentSize = parent.rect.size;
            var rect = GetLocalRect(transform);
            var max = rect.position + rect.size;
            var min = rect.position;

            var distance = Vector2.zero;

            for (int i = 0; i < 2; i++)
            {
                if (dectect_max[i])
                {
                    distance[i] = parentSize[i] - max[i];
                }
                else
                {
                    distance[i] = min[i];
                }
            }
            return distance;
        }

        /// <summary>
        /// Returns a screen-pixel rect that CaculateBoundary derives from the element's four world
        /// corners projected to the screen. Returns Rect.zero when no Canvas is found above the
        /// element.
        /// </summary>
        public static Rect CalcScreenArea(this RectTransform transform)
        {
            Canvas canvas = transform.GetComponentInParent<Canvas>();
            if (!canvas)
                return Rect.zero;


            // A nested canvas defers to the root, whose render mode and camera decide the
            // projection.
            if (!canvas.isRootCanvas)
            {
                canvas = canvas.rootCanvas;
            }


            // Overlay canvases project with a null camera, as RectTransformUtility expects; other
            // modes use the canvas camera.
            Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            // The corners are written into the array from VectorMath.verts, which GetWorldCorners
            // requires to hold at least four entries.
            var corners = VectorMath.verts;
            transform.GetWorldCorners(corners);


            for (int i = 0; i < 4; i++)
            {
                corners[i] = RectTransformUtility.WorldToScreenPoint(cam, corners[i]);
            }


            return corners.CaculateBoundary();
        }

        //GetScreenBounds捕获GUI框架的边界
        public static Rect GetScreenBounds(this RectTransform transform)
        {
            // Returns the element's rect in root-canvas units with the canvas's lower-left corner
            // as origin, or Rect.zero when no Canvas is above the element. Only the min and max
            // corners are mapped.
            var canvas = transform.GetComponentInParent<Canvas>();
            if (!canvas)
                return Rect.zero;


            if (!canvas.isRootCanvas)
            {
                canvas = canvas.rootCanvas;
            }


            var cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            var canvasSize = canvas.GetComponent<RectTransform>();

            var rect = transform.rect;
            var min = rect.position;
            var max = rect.max;


            min = transform.TransformPoint(min);
            min = RectTransformUtility.WorldToScreenPoint(cam, min);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasSize, min, cam, out min);
            // The point goes from world to screen to canvas-local space, and adding size*pivot
            // moves the origin to the canvas's lower-left corner. Example: a 1920x1080 canvas with
            // pivot 0.5 adds (960, 540), so the canvas centre maps to (960, 540).
            min = min + Vector2.Scale(canvasSize.rect.size, canvasSize.pivot);


            max = transform.TransformPoint(max);
            max = RectTransformUtility.WorldToScreenPoint(cam, max);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasSize, max, cam, out max);
            max = max + Vector2.Scale(canvasSize.rect.size, canvasSize.pivot);


            return new Rect(min, max - min);
        }


        /// <summary>
        /// Returns the rect's lower-left corner measured from the parent's lower-left corner, like
        /// GetLocalRect but derived from offsetMin.
        /// </summary>
        private static Rect GetBoundInParent(this RectTransform transform)
        {
            var rect = transform.rect;

            // offsetMin plus pivot*size is the pivot's position relative to the lower anchor. The
            // anchor term below makes it relative to the parent corner, and rect.x/rect.y (which
            // hold minus pivot*size) then shift it back to the lower-left corner.
            var offset = transform.offsetMin + Vector2.Scale(transform.pivot, rect.size);

            var parent = transform.parent;

            // When the parent has no RectTransform, the anchor term is skipped and the result
            // stays relative to the lower anchor.
            if (parent)
            {
                var prect = parent.GetComponent<RectTransform>();
                if (prect)
                {
                    offset = offset + Vector2.Scale(transform.anchorMin, prect.rect.size);
                }
            }
            rect.x += offset.x;
            rect.y += offset.y;
            return rect;
        }


        /// <summary>
        /// Returns the element's bounds in targetCoordinator's local space, with the target's
        /// lower-left corner as origin. A direct child takes the local path; any other element's
        /// root-canvas bounds are converted corner by corner.
        /// </summary>
        public static Rect GetBounds(this RectTransform transform, RectTransform targetCoordinator)
        {
            if (transform.parent == targetCoordinator)
            {
                return GetBoundInParent(transform);
            }

            var rect = GetScreenBounds(transform);
            var root = transform.GetRootCanvas();

            // Without a target or a root canvas, the root-canvas bounds from GetScreenBounds are
            // returned unchanged.
            if (targetCoordinator && root)
            {
                var canvasRect = root.transform as RectTransform;
                var canvasOrigin = Vector2.Scale(canvasRect.rect.size, canvasRect.pivot);
                var targetOrigin = Vector2.Scale(targetCoordinator.rect.size, targetCoordinator.pivot);
                // Each corner is shifted back into canvas-pivot space, taken to world space by the
                // canvas, brought into the target's local space, then moved to the target's
                // lower-left origin by adding size*pivot.
                rect.min = (Vector2)targetCoordinator.InverseTransformPoint(canvasRect.TransformPoint(rect.min - canvasOrigin)) + targetOrigin;
                rect.max = (Vector2)targetCoordinator.InverseTransformPoint(canvasRect.TransformPoint(rect.max - canvasOrigin)) + targetOrigin;
            }

            return rect;
        }

        /// <summary>
        /// Finds the nearest Canvas above the element and returns its root, or null when there is
        /// none.
        /// </summary>
        private static Canvas GetRootCanvas(this RectTransform transform)
        {
            var canvas = transform.GetComponentInParent<Canvas>();
            if (!canvas)
            {
                return null;
            }

            if (!canvas.isRootCanvas)
            {
                canvas = canvas.rootCanvas;
            }
            return canvas;
        }

        /// <summary>
        /// 吸附
        /// </summary>
        public static void Snap(this RectTransform transform, RectTransform target)
        {
            // The target's root-canvas centre is passed as the point and its half size as the
            // offset. The element's left edge then lands on the target's right edge when the
            // target centre is left of the canvas middle; otherwise the element's right edge lands
            // on the target's left edge. Vertically, the element goes above a target in the lower
            // half and below one in the upper half.
            var root = transform.GetRootCanvas();

            if (!root)
            {
                return;
            }

            var rect = GetScreenBounds(target);

            Snap(transform, root.transform as RectTransform, rect.center, rect.size * 0.5f);

        }

        /// <summary>
        /// 吸附
        /// </summary>
        public static void Snap(this RectTransform transform, RectTransform target, int axis)
        {
            // Does the same placement as the target overload on one axis only: 0 is horizontal and
            // 1 is vertical. Any other value makes the Vector2 index throw.
            var root = transform.GetRootCanvas();

            if (!root)
            {
                return;
            }

            var rect = GetScreenBounds(target);

            internal_snap(transform, root.transform as RectTransform, rect.center, rect.size * 0.5f, axis);
        }

        /// <summary>
        /// screen is read in root-canvas units from the canvas's lower-left corner, the same space
        /// GetScreenBounds returns. offset is the gap kept on the side chosen by
        /// interal_adjust_postion.
        /// </summary>
        public static void Snap(this RectTransform transform, Vector2 screen, Vector2 offset)
        {
            var root = transform.GetRootCanvas();

            if (!root)
            {
                return;
            }
            Snap(transform, root.transform as RectTransform, screen, offset);

        }

        /// <summary>
        /// This is the one-axis form of the overload above.
        /// </summary>
        public static void Snap(this RectTransform transform, Vector2 screen, Vector2 offset, int axis)
        {
            var root = transform.GetRootCanvas();

            if (!root)
            {
                return;
            }
            internal_snap(transform, root.transform as RectTransform, screen, offset, axis);

        }

        /// <summary>
        /// Sets the insets from the parent's left and bottom edges while keeping the current width
        /// and height.
        /// </summary>
        private static void Snap(RectTransform transform, RectTransform root, Vector2 screen, Vector2 offset)
        {
            if (!transform || !root)
            {
                return;
            }
            //捕获画布的
            var size = root.rect.size;
            //捕获自身的
            var bound = transform.rect;
            var tsize = bound.size;

            // Each axis is placed and clamped against the root canvas size, not the parent's size.
            screen.x = interal_adjust_postion(screen.x, size.x, tsize.x, offset.x);
            screen.y = interal_adjust_postion(screen.y, size.y, tsize.y, offset.y);


            // For a nested RectTransform parent, the position is treated as a world point. It is
            // moved into the parent's local space and shifted by pivot*size to the parent's
            // lower-left origin, which is where the inset calls below measure from.
            var prect = transform.parent as RectTransform;
            if (prect != root && prect && prect != null)
            {
                screen = prect.InverseTransformPoint(screen);
                screen = screen + Vector2.Scale(prect.pivot, prect.rect.size);
            }
            // SetInsetAndSizeFromParentEdge also resets the anchors on that axis to the edge, so
            // any earlier stretch is replaced.
            transform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, screen.x, bound.width);
            transform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, screen.y, bound.height);
        }

        /// <summary>
        /// Unlike the two-axis Snap, this uses the adjusted value as the inset directly, with no
        /// conversion into a nested parent's space.
        /// </summary>
        private static void internal_snap(RectTransform transform, RectTransform root, Vector2 screen, Vector2 offset, int axis)
        {
            if (!transform || !root)
            {
                return;
            }
            //捕获画布的
            Vector2 size = root.rect.size;
            //捕获自身的
            Rect bound = transform.rect;
            Vector2 tsize = bound.size;



            var S = screen[axis];
            var C = size[axis];
            var P = tsize[axis];
            var O = offset[axis];

            var _new = interal_adjust_postion(S, C, P, O);

            // Axis 0 is inset from the left edge; axis 1 is inset from the bottom edge.
            var edge = axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Bottom;
            transform.SetInsetAndSizeFromParentEdge(edge, _new, tsize[axis]);
        }

        /// <summary>
        /// Returns the lower-left coordinate along one axis, clamped so the element fits within
        /// 0..canvas. Example with canvas 1000, size 200 and offset 50: screen 300 gives 350, and
        /// screen 900 gives 900 - 250 = 650. With offset 400, screen 520 gives -80, which is
        /// clamped to 0. If size exceeds canvas, the second clamp wins and the result is negative:
        /// canvas 100 with size 150 gives -50.
        /// </summary>
        private static float interal_adjust_postion(float screen, float canvas, float size, float offset)
        {
            var _new = screen;
            // In the lower half the element starts offset past screen; in the upper half it ends
            // offset before screen.
            if (_new < canvas * 0.5)
            {
                //左下边界吸附
                _new += offset;
            }
            else
            {
                _new -= size + offset;
            }

            //处理越界行为
            if (_new < 0)
            {
                _new = 0;
            }

            if (_new + size > canvas)
            {
                _new = canvas - size;
            }
            return _new;
        }
        /// <param name="localPosition">放置的坐标，不计算偏移量</param>
        public static void Place(this RectTransform parent, RectTransform child, Vector2 localPosition)
        {
            // parent.sizeDelta serves as the parent size unless it is zero, as with full stretch
            // and no offsets; then rect.size is used.
            var parentVec = parent.sizeDelta;
            if (parentVec == Vector2.zero)
            {
                parentVec = parent.rect.size;
            }
            // localPosition is relative to the parent pivot, so adding size*pivot moves it to the
            // parent's lower-left origin before it is clamped inside the parent.
            localPosition.x += parentVec.x * parent.pivot.x;
            localPosition.y += parentVec.y * parent.pivot.y;
            localPosition.x = Mathf.Clamp(localPosition.x, 0, parentVec.x);
            localPosition.y = Mathf.Clamp(localPosition.y, 0, parentVec.y);

            //计算偏移量
            var anchoredPosition = Vector2.zero;
            // The position is made relative to the child's lower anchor; anchorMax is not read
            // here.
            anchoredPosition.x = localPosition.x - parentVec.x * child.anchorMin.x;
            anchoredPosition.y = localPosition.y - parentVec.y * child.anchorMin.y;

            // 计算child突破边界后需要偏移的量
            Vector3 minOffset = new Vector3();
            // These are the bounds on anchoredPosition that keep the child's box, sized by
            // sizeDelta, inside the parent. The minimum puts the child's left or bottom edge on
            // the parent's; the maximum does the same for the right or top edge.
            minOffset.x = parentVec.x * (0 - child.anchorMin.x) + child.sizeDelta.x * child.pivot.x;
            minOffset.y = parentVec.y * (0 - child.anchorMin.y) + child.sizeDelta.y * child.pivot.y;

            Vector3 maxOffset = new Vector3();
            maxOffset.x = parentVec.x * (1f - child.anchorMin.x) - child.sizeDelta.x * (1f - child.pivot.x);
            maxOffset.y = parentVec.y * (1f - child.anchorMin.y) - child.sizeDelta.y * (1f - child.pivot.y);

            // Example: a parent 400 wide with pivot 0.5, a child with anchors and pivot 0.5 and
            // width 100, and localPosition.x 190. Then 190 + 200 = 390, anchored is 390 - 200 =
            // 190, and that is clamped to the maximum 200 - 50 = 150, so the child's right edge
            // touches the parent's.
            anchoredPosition.x = Mathf.Clamp(anchoredPosition.x, minOffset.x, maxOffset.x);
            anchoredPosition.y = Mathf.Clamp(anchoredPosition.y, minOffset.y, maxOffset.y);

            child.anchoredPosition = anchoredPosition;
        }
    }

}
