/*
 * Sizes its own RectTransform from a target Graphic's preferred size, then places the target
 * inside it with margins. On each axis set to PreferSize, the size is the target's preferred size
 * clamped to the min and max limits, plus the two margins on that axis. On other axes the current
 * size is kept. The target is then inset from the left and top and sized to fill the space between
 * the margins. The same computation runs both as layout input and as layout setting, and its
 * result is reported as this object's layout size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using pure.refactor.attributes;

using System.Collections;

namespace game.ui
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class TextExpender_Dll : UIBehaviour, ILayoutGroup, ILayoutElement
    {
        [SerializeField]
        private Vector2 _minSize = Vector2.zero;

        [SerializeField]
        private Vector2 _maxSize = new Vector2(-1, -1);             // -1表示无限

        public enum Constrain
        {
            NoContrain,
            PreferSize,
        }

        public Constrain horizontal;
        public Constrain vertical;

        /// <summary>
        /// Holds left, right, top and bottom in x, y, z and w: axis 0 reads x and y, and axis 1
        /// reads z and w.
        /// </summary>
        public Vector4 margin = Vector4.zero;

        public Graphic target = null;

        private RectTransform _rect;
        private RectTransform _targetRect;
        /// <summary>
        /// Assigned to this rect on both axes at once; the axis not being handled keeps whatever
        /// value it already held.
        /// </summary>
        private Vector2 _preferSize;

        private DrivenRectTransformTracker _tracker;

        private RectTransform targetRect
        {
            get
            {
                if (!_targetRect)
                {
                    _targetRect = target.GetComponent<RectTransform>();
                }
                return _targetRect;
            }
        }

        private RectTransform rect
        {
            get
            {
                if (!_rect)
                {
                    _rect = GetComponent<RectTransform>();
                    // Seeding from the current size means the first single-axis pass does not zero
                    // the other axis when the whole vector is assigned.
                    _preferSize = _rect.sizeDelta;
                }
                return _rect;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            set_dirty();
        }

        protected void OnTransformChildrenChanged()
        {
            if (!isActiveAndEnabled)
                return;

            // Adding, removing or reordering children queues a rebuild.
            set_dirty();
        }

        private void set_dirty()
        {
            if (!isActiveAndEnabled) return;

            // A rebuild cannot be queued during a running one, so it is deferred a frame.
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(rect);
            else
                StartCoroutine(pending_dirty(rect));
        }

        private static IEnumerator pending_dirty(RectTransform rect)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rect);
        }

        private void handle_self_fitting_axis(int axis)
        {
            if (!target) return;

            // offset picks the margin pair: 0 gives x and y, and 2 gives z and w.
            int offset = axis * 2;
            float space = margin[offset] + margin[offset + 1];

            Constrain constrain = axis == 0 ? horizontal : vertical;

            if (constrain == Constrain.PreferSize)
            {
                float size = LayoutUtility.GetPreferredSize(targetRect, axis);

                float min = _minSize[axis];
                float max = _maxSize[axis];

                // A negative max means no upper bound.
                if (max < 0) max = float.PositiveInfinity;

                // The size is clamped first, then the margins are added: preferred 200 with min
                // 50, max 150 and margins of 10 and 10 gives 150 + 20 = 170.
                _preferSize[axis] = Mathf.Min(max, Mathf.Max(min, size));
                _preferSize[axis] += space;

                // Only a PreferSize axis drives this rect's size; a NoContrain axis stays
                // editable.
                _tracker.Add(this, rect,
                    axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY);
            }
            else
            {
                // On an unconstrained axis the current size is kept, and the target still gets
                // that size minus the margins.
                _preferSize[axis] = rect.sizeDelta[axis];
            }

            rect.sizeDelta = _preferSize;

            // This is the inner size for the target: 170 - 20 = 150 in the example above.
            var size1 = _preferSize[axis] - space;

            if (axis == 0)
            {
                targetRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, margin.x, size1);
                _tracker.Add(this, targetRect,
                    DrivenTransformProperties.SizeDeltaX | DrivenTransformProperties.AnchoredPositionX);
            }
            else
            {
                // The vertical inset counts from the top edge, using margin.z.
                targetRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, margin.z, size1);
                _tracker.Add(this, targetRect,
                    DrivenTransformProperties.SizeDeltaY | DrivenTransformProperties.AnchoredPositionY);
            }
        }

        void ILayoutController.SetLayoutHorizontal()
        {
            // The tracker is cleared once per pass, before the vertical pass adds to it.
            _tracker.Clear();
            handle_self_fitting_axis(0);
        }

        void ILayoutController.SetLayoutVertical()
        {
            handle_self_fitting_axis(1);
        }

        void ILayoutElement.CalculateLayoutInputHorizontal()
        {
            handle_self_fitting_axis(0);
        }

        void ILayoutElement.CalculateLayoutInputVertical()
        {
            handle_self_fitting_axis(1);
        }

        float ILayoutElement.minWidth
        {
            get { return _preferSize.x; }
        }

        float ILayoutElement.preferredWidth
        {
            get { return _preferSize.x; }
        }

        float ILayoutElement.flexibleWidth
        {
            get { return -1; }
        }

        float ILayoutElement.minHeight
        {
            get { return _preferSize.y; }
        }

        float ILayoutElement.preferredHeight
        {
            get { return _preferSize.y; }
        }

        float ILayoutElement.flexibleHeight
        {
            get { return -1; }
        }

        int ILayoutElement.layoutPriority
        {
            get { return 0; }
        }
    }
}
