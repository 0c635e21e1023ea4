/*
 * Sizes its rect to the content size reported by the assigned GridLayoutCore. While enabled, it
 * listens to the grid's onLayoutDirty event and marks itself for rebuild. In the layout pass, each
 * axis asks the grid for its content size, keeps at least 10, applies that as the rect's size and
 * marks the size as driven. The same values are exposed through ILayoutElement so that parent
 * layouts see them.
 */
namespace game.ui
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public abstract class PaneContentSize_Dll : UIBehaviour, ILayoutElement, ILayoutSelfController
    {
        private DrivenRectTransformTracker _tracker;

        private Vector2 _preferSize = Vector2.zero;
        private RectTransform _rect;

        private RectTransform rectTransform
        {
            get
            {
                if (!_rect) _rect = GetComponent<RectTransform>();
                return _rect;
            }
        }

        public GridLayoutCore layout;

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();

            if (layout)
            {
                // Removing the handler before adding it keeps a repeated enable from subscribing
                // SetDirty twice.
                layout.onLayoutDirty -= SetDirty;
                layout.onLayoutDirty += SetDirty;
            }
        }

        #region ILayoutElement Interface

        public void CalculateLayoutInputHorizontal()
        {
            caculate_layout_size(0);
        }

        public void CalculateLayoutInputVertical()
        {
            caculate_layout_size(1);
        }

        #endregion

        protected virtual void OnTransformChildrenChanged()
        {
            SetDirty();
        }

        private void caculate_layout_size(int axis)
        {
            if (!layout)
            {
                // Without a grid, each axis falls back to 10.
                _preferSize[axis] = 10;
                return;
            }

            var size = Vector2.zero;
            
            // Both axes are filled on each call, but only the requested one is stored.
            layout.CalcContentSize(Rect.zero, false, ref size);

            // A content size of 0 or 4 still yields 10, so the rect never shrinks below 10 on an
            // axis.
            _preferSize[axis] = Mathf.Max(size[axis], 10);
        }

        private void HandleSelfFittingAlongAxis(int axis)
        {
            _tracker.Add(this, rectTransform,
                         axis == 0
                             ? DrivenTransformProperties.SizeDeltaX
                             : DrivenTransformProperties.SizeDeltaY);

            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis) axis, _preferSize[axis]);
        }

        #region ILayoutSelfController Interface

        public void SetLayoutHorizontal()
        {
            // Clearing in the horizontal pass, which Unity runs first, releases the previous
            // pass's driven sizes.
            _tracker.Clear();
            // Recomputes before applying so the size matches the grid's current content even if
            // the input pass ran earlier.
            caculate_layout_size(0);
            HandleSelfFittingAlongAxis(0);
        }

        public void SetLayoutVertical()
        {
            caculate_layout_size(1);
            HandleSelfFittingAlongAxis(1);
        }

        #endregion

        protected override void OnDisable()
        {
            if (layout)
            {
                // Unsubscribes so a disabled pane is no longer marked for rebuild by grid changes.
                layout.onLayoutDirty -= SetDirty;
            }
            
            _tracker.Clear();

            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);

            base.OnDisable();
        }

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

        #region ILayoutElement Interface

        public float minWidth => _preferSize.x;

        public float preferredWidth => _preferSize.x;

        public float flexibleWidth => -1;

        public float minHeight => _preferSize.y;

        public float preferredHeight => _preferSize.y;

        public float flexibleHeight => -1;
        public int layoutPriority => 0;

        #endregion
    }
}
