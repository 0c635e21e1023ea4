/*
 * Positions a UI element's RectTransform from a target during Unity's layout pass. Setting target
 * marks the layout dirty, and a Lua table is converted into a SnapData on the way. The rebuild
 * then calls SetLayoutHorizontal and SetLayoutVertical, and each one dispatches on the target's
 * runtime type to snap one axis. A SnapData target chooses per axis between snapping to its inner
 * target (Auto) and pinning the rect to a parent edge with a margin. Anchored positions it sets
 * are registered with the tracker, and disabling releases them and forgets the target.
 */
namespace game.ui
{
    using pure.ui;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using XLua;

    [ExecuteInEditMode]
    public abstract class AutoPosition_Dll : UIBehaviour, IUIElement, ILayoutSelfController, IAutoPosition
    {
        /// <summary>
        /// Per-axis snapping rule: an axis left at Auto follows target, and any other value pins
        /// the rect to a parent edge offset by margin.
        /// </summary>
        public class SnapData
        {
            public Horizontal horizonal;
            public Vertical   vertical;

            public object target;

            public Vector2 margin;

            public SnapData() { }
            /// <summary>
            /// Reads the keys horizontal, vertical, target, marginX and marginY; a missing
            /// horizontal or vertical key falls back to Auto.
            /// </summary>
            public SnapData(LuaTable tb)
            {
                horizonal = tb.TryGet("horizontal", out int h) ? (Horizontal) h : Horizontal.Auto;
                vertical = tb.TryGet("vertical", out int v) ? (Vertical) v : Vertical.Auto;

                tb.TryGet("target", out target);

                tb.TryGet("marginX", out margin.x);
                tb.TryGet("marginY", out margin.y);
            }
        }

        public enum Horizontal
        {
            Left,
            Auto,
            Right
        }

        public enum Vertical
        {
            Top,
            Auto,
            Bottom
        }

        private RectTransform _rectTransform;

        protected RectTransform rectTransform => _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());

        private object               _target;
        private DrivenRectTransformTracker _tracker;

        public object target
        {
            get => _target;
            set
            {
                if (_target != value)
                {
                    _target = value;

                    // Because _target then holds the SnapData rather than the table, assigning the
                    // same table again still counts as a change and builds a fresh SnapData.
                    if (_target is LuaTable tb)
                    {
                        _target = new SnapData(tb);
                    }

                    SetDirty();
                }
            }
        }

        protected override void OnEnable()
        {
            SetDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetDirty();
        }

        private void snap_to_snap(SnapData snap, int axis)
        {
            bool auto = axis == 0 ? snap.horizonal == Horizontal.Auto : snap.vertical == Vertical.Auto;

            if (auto)
            {
                snap_to_target_axis(rectTransform, snap.target, axis);
            }
            else
            {
                snap_to_margin_axis(rectTransform, snap, axis);
            }
        }

        private static void snap_to_margin_axis(RectTransform rect, SnapData data, int axis)
        {
            RectTransform.Edge edge;

            if (axis == 0)
            {
                // Left (value 0) picks the left edge and any other value the right; Auto never
                // reaches here because snap_to_snap sends it to snap_to_target_axis. Top and
                // Bottom work the same way below.
                edge = (int) data.horizonal == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Right;
            }
            else
            {
                edge = (int) data.vertical == 0 ? RectTransform.Edge.Top : RectTransform.Edge.Bottom;
            }

            var layout = rect.GetComponent<ILayoutElement>();

            // Uses the preferred size when the rect has a layout element, otherwise its current
            // sizeDelta. Example: Right with margin.x 20 and sizeDelta.x 100 places a 100-wide
            // rect 20 units in from the parent's right edge.
            float size = layout != null ? LayoutUtility.GetPreferredSize(rect, axis) : rect.sizeDelta[axis];

            rect.SetInsetAndSizeFromParentEdge(edge, data.margin[axis], size);
        }

        /// <summary>
        /// Same dispatch as HandleSelfFittingAlongAxis but without the SnapData case, so a SnapData
        /// nested inside a SnapData is not followed; a null target does nothing.
        /// </summary>
        private static void snap_to_target_axis(RectTransform rect, object target, int axis)
        {
            if (target == null) return;

            // RectTransform must be tested before Component, since every RectTransform is also a
            // Component.
            if (target is RectTransform rt)
            {
                rect.Snap(rt, axis);
            }
            else if (target is Component cm)
            {
                rect.Snap(cm.GetComponent<RectTransform>(), axis);
            }
            else if (target is Vector2 v2)
            {
                rect.Snap(v2, Vector2.zero, axis);
            }
            else if (target is UIRendererBase ui)
            {
                rect.Snap(ui.GetTransform() as RectTransform, axis);
            }
        }

        private void HandleSelfFittingAlongAxis(int axis)
        {
            bool driven = false;

            if (target is RectTransform rt)
            {
                rectTransform.Snap(rt, axis);
                driven = true;
            }
            else if (target is Component cm)
            {
                rectTransform.Snap(cm.GetComponent<RectTransform>(), axis);
            }
            else if (target is Vector2 v2)
            {
                rectTransform.Snap(v2, Vector2.zero, axis);
                driven = true;
            }
            else if (target is UIRendererBase ui)
            {
                rectTransform.Snap(ui.GetTransform() as RectTransform, axis);
                driven = true;
            }
            else if (target is SnapData snap)
            {
                snap_to_snap(snap, axis);
                driven = true;
            }

            // Only the branches that set driven register this axis's anchored position with the
            // tracker; a null or unmatched target changes nothing.
            if (driven)
            {
                var prop = axis == 0 ? DrivenTransformProperties.AnchoredPositionX : DrivenTransformProperties.AnchoredPositionY;

                _tracker.Add(this, rectTransform, prop);
            }
        }


        public void SetLayoutHorizontal()
        {
            HandleSelfFittingAlongAxis(0);
        }

        public void SetLayoutVertical()
        {
            HandleSelfFittingAlongAxis(1);
        }

        /// <summary>
        /// Inactive components are skipped. During a running layout rebuild the mark is deferred
        /// one frame through a coroutine, so it lands in a later pass.
        /// </summary>
        protected void SetDirty()
        {
            if (!IsActive())
                return;

            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            else
                StartCoroutine(DelayedSetDirty(rectTransform));
        }

        private static System.Collections.IEnumerator DelayedSetDirty(RectTransform rect)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rect);
        }

        protected override void OnDisable()
        {
            // With the target cleared, a re-enabled component does nothing until target is set
            // again; clearing the tracker hands the anchored positions back to manual editing.
            _target = null;

            _tracker.Clear();

            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);

            base.OnDisable();
        }
    }
}
