/*
 * Shrinks a UI element so it stays within a fraction of its root canvas. For each axis set to
 * PreferredSize, calculate_layout_input measures the element's bounds, using the preferred size of
 * another layout element on the same object when there is one. It trims whatever extends past the
 * canvas limit or below zero and stores the result in _prefersize. That value is reported through
 * ILayoutElement with priority 1 and applied by set_layout, which also marks the size as driven.
 * Axes in any other mode report -1 and are left alone.
 */
namespace game.ui
{
    using pure.ui;
    using pure.utils.memory;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public abstract class CanvasLimit_Dll : UIBehaviour, ILayoutElement, ILayoutSelfController
    {
        [SerializeField]
        private ContentSizeFitter.FitMode _horizontal = ContentSizeFitter.FitMode.Unconstrained;

        [SerializeField]
        private ContentSizeFitter.FitMode _vertical = ContentSizeFitter.FitMode.Unconstrained;

        public ContentSizeFitter.FitMode horizontal
        {
            set
            {
                if (_horizontal != value)
                {
                    _horizontal = value;
                    set_dirty();
                }
            }
            get => _horizontal;
        }

        public ContentSizeFitter.FitMode vertical
        {
            set
            {
                if (_vertical != value)
                {
                    _vertical = value;
                    set_dirty();
                }
            }
            get => _vertical;
        }

        /// <summary>
        /// Per-axis fraction of the root canvas's far edge used as the limit; 1 means the whole
        /// canvas.
        /// </summary>
        [SerializeField]
        private Vector2 _canvasPercent = Vector2.one;

        private RectTransform               _rect;
        private DrivenRectTransformTracker _tracker;

        private RectTransform rectTransform => _rect ?? (_rect = GetComponent<RectTransform>());

        /// <summary>
        /// A -1 on an axis means no size is reported; only PreferredSize mode stores a real value.
        /// </summary>
        private Vector2 _prefersize = Vector2.zero;

        private void cache_canvas()
        {
            var canvas = gameObject.GetComponentInParent<Canvas>();
            // A nested canvas resolves to its root canvas, so the limit is measured against the
            // top-level canvas.
            this._canvas = canvas.isRootCanvas ? canvas : canvas.rootCanvas;
        }

        private Canvas _canvas;

        public Canvas canvas
        {
            get
            {
                if (!_canvas) { cache_canvas(); }
                return _canvas;
            }
        }

        protected void set_dirty()
        {
            if (!IsActive())
                return;

            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            else
                StartCoroutine(delayed_set_dirty(rectTransform));
        }

        private static System.Collections.IEnumerator delayed_set_dirty(RectTransform rect)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rect);
        }

        /// <summary>
        /// Returns the first layout element on this object other than this component, or null; the
        /// pooled list is used only inside the using block.
        /// </summary>
        private ILayoutElement get_layout()
        {
            using (var recycle = new RecycleListVO<ILayoutElement>())
            {
                var list = recycle.list;
                GetComponents(list);
                
                var self = (ILayoutElement) this;
                
                for (var i = 0; i < list.Count; i++)
                {
                    if (self == list[i])
                    {
                        continue;
                    }

                    return list[i];
                }

                return null;
            }
        }

        private void calculate_layout_input(int axis)
        {
            var mode = axis == 0 ? _horizontal : _vertical;

            _prefersize[axis] = -1;
            
            if (mode != ContentSizeFitter.FitMode.PreferredSize)
                return;

            var box = canvas;

            if (!box)
                return;

            var rect = box.GetComponent<RectTransform>();

            var s = rect.rect;
            // Adding size times pivot shifts the canvas rect so it starts at zero on both axes,
            // which leaves the canvas extent in s.max.
            s.position += Vector2.Scale(s.size, rect.pivot);

            var self = rectTransform.GetScreenBounds();

            var other = get_layout();

            // The content's preferred size replaces the measured size: the height grows downward
            // from the top edge (yMax is kept), and the width grows rightward from the left edge
            // (xMin is kept).
            if (other != null)
            {
                if (axis == 1)
                {
                    self.yMin = self.yMax - other.preferredHeight;
                }
                else
                {
                    self.width = other.preferredWidth;
                }
            }

            var size = self.size[axis];

            var max = self.max[axis];
            // Example: a canvas height of 1080 with percent 0.9 gives a limit of 972. Bounds from
            // 100 to 1000 are 900 tall and overshoot by 28, leaving 872.
            var min = s.max[axis] * _canvasPercent[axis];

            if (max >= min)
            {
                size -= max - min;
            }

            var sampleMin = self.min[axis];

            // Any part lying below zero is also cut off; a min of -50 reduces the size by 50.
            if (sampleMin < 0)
            {
                size += sampleMin;
            }

            _prefersize[axis] = size;
        }

        public void CalculateLayoutInputHorizontal()
        {
            calculate_layout_input(0);
        }

        public void CalculateLayoutInputVertical()
        {
            calculate_layout_input(1);
        }

        private void set_layout(int axis)
        {
            var fitting = axis == 0 ? _horizontal : _vertical;
            if (fitting != ContentSizeFitter.FitMode.PreferredSize) return;

            // Recomputes here instead of relying on the earlier input pass, so the applied size
            // matches the current bounds.
            calculate_layout_input(axis);

            var x = _prefersize[axis];

            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis) axis, x);

            var prop = axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY;

            _tracker.Add(this, rectTransform, prop);
        }

        public void SetLayoutHorizontal()
        {
            // Unity runs the horizontal pass before the vertical one, so clearing here drops the
            // previous pass's driven sizes before both axes are added again.
            _tracker.Clear();

            set_layout(0);
        }

        public void SetLayoutVertical()
        {
            set_layout(1);
        }
        
        private float get_prefer(int axis)
        {
            var mode = axis == 0 ? _horizontal : _vertical;
            return mode == ContentSizeFitter.FitMode.PreferredSize ? _prefersize[axis] : -1;
        }

        #region ILayoutElement Interface

        public float minWidth => get_prefer(0);

        public float preferredWidth => get_prefer(0);

        public float flexibleWidth => -1;

        public float minHeight => get_prefer(1);

        public float preferredHeight => get_prefer(1);

        public float flexibleHeight => -1;
        /// <summary>
        /// Priority 1 lets these values override priority-0 elements on the same object; a -1 value
        /// makes Unity fall back to those other elements.
        /// </summary>
        public int layoutPriority => 1;

        #endregion
    }
}
