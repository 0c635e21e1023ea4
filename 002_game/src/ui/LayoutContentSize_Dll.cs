/*
 * Either stacks its active children along an axis and sizes itself to their total, or sizes itself
 * to its largest child without moving anything. Each axis has a fit mode; when that mode is
 * Unconstrained, a second use-child mode decides whether the axis follows the largest child's
 * preferred size. In the layout pass, calculate_layout_input stores the needed size in
 * _preferSize, which the ILayoutElement members expose to parent layouts.
 * handle_self_fitting_along_axis then either calls align_children, which places children edge to
 * edge from the left or top and returns the total, or applies _preferSize directly. Margins are
 * added to the total in both cases and spacing between stacked children, and the tracker is
 * cleared at the start of each horizontal pass.
 */
namespace game.ui
{
    using pure.ui;
    using pure.utils.memory;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public abstract class LayoutContentSize_Dll : UIBehaviour, ILayoutSelfController, ILayoutElement, ILayoutGroup
    {
        [SerializeField]
        private ContentSizeFitter.FitMode _horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

        [SerializeField]
        private ContentSizeFitter.FitMode _verticalFit = ContentSizeFitter.FitMode.Unconstrained;

        /// <summary>
        /// Used only when the matching fit is Unconstrained: any other value sizes the axis to the
        /// largest eligible child's preferred size or rect size, without repositioning children.
        /// </summary>
        [SerializeField]
        private ContentSizeFitter.FitMode _verticalUseChild = ContentSizeFitter.FitMode.Unconstrained;

        [SerializeField]
        private ContentSizeFitter.FitMode _horizontalUseChild = ContentSizeFitter.FitMode.Unconstrained;

        /// <summary>
        /// Gap between stacked children along x and y.
        /// </summary>
        [SerializeField]
        private Vector2 _space = Vector2.zero;

        /// <summary>
        /// x and y are the left and right insets, and z and w the top and bottom insets.
        /// </summary>
        [SerializeField]
        private Vector4 _margin = Vector4.zero;

        public ContentSizeFitter.FitMode horizontalFit
        {
            set
            {
                if (_horizontalFit != value)
                {
                    _horizontalFit = value;
                    set_dirty();
                }
            }
            get => _horizontalFit;
        }

        public ContentSizeFitter.FitMode verticalFit
        {
            set
            {
                if (_verticalFit != value)
                {
                    _verticalFit = value;
                    set_dirty();
                }
            }
            get => _verticalFit;
        }

        public ContentSizeFitter.FitMode verticalUseChild
        {
            set
            {
                if (_verticalUseChild != value)
                {
                    _verticalUseChild = value;
                    set_dirty();
                }
            }
            get => _verticalUseChild;
        }

        public ContentSizeFitter.FitMode horizontalUseChild
        {
            set
            {
                if (_horizontalUseChild != value)
                {
                    _horizontalUseChild = value;
                    set_dirty();
                }
            }
            get => _horizontalUseChild;
        }

        /// <summary>
        /// When true, children that ignore layout are still positioned by align_children, though
        /// their size is left out of the returned total.
        /// </summary>
        [SerializeField]
        private bool _forceAlign;

        public bool forceAlign
        {
            set
            {
                if (_forceAlign != value)
                {
                    _forceAlign = value;
                    set_dirty();
                }
            }
            get => _forceAlign;
        }

        [System.NonSerialized]
        private RectTransform _rect;
        private DrivenRectTransformTracker _tracker;

        private RectTransform rectTransform => _rect ?? (_rect = GetComponent<RectTransform>());

        private Vector2 _preferSize = Vector2.zero;

        #region Unity API

        protected override void OnEnable()
        {
            base.OnEnable();
            set_dirty();
        }

        protected override void OnDisable()
        {
            _tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            // Nested groups skip this step; only a root group re-marks itself when its own rect
            // changes.
            if (!isRootLayoutGroup)
                return;

            set_dirty();
        }

        protected virtual void OnTransformChildrenChanged()
        {
            set_dirty();
        }

        #endregion

        private void handle_self_fitting_along_axis(int axis)
        {
            var fitMode = axis == 0 ? _horizontalFit : _verticalFit;
            var prop = axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY;
            
            // With an Unconstrained fit, children are not arranged on this axis: they are
            // registered without driven properties, and the size comes from the use-child setting,
            // if one is set.
            if (fitMode == ContentSizeFitter.FitMode.Unconstrained)
            {
                clear_child_locker();

                fitMode = axis == 0 ? _horizontalUseChild : _verticalUseChild;

                if (fitMode != ContentSizeFitter.FitMode.Unconstrained)
                {
                    // _preferSize was filled for this axis by calculate_layout_input earlier in
                    // the same rebuild, since Unity computes layout input before setting layout.
                    rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis) axis, _preferSize[axis]);
                    _tracker.Add(this, rectTransform, prop);
                }
            }
            else
            {
                _tracker.Add(this, rectTransform, prop);
                // align_children places the children and returns their extent including both
                // margins, which becomes this rect's size.
                rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis) axis, align_children(axis, fitMode));
            }
        }

        /// <summary>
        /// Registers each eligible child with the tracker but drives none of its properties.
        /// </summary>
        private void clear_child_locker()
        {
            for (var i = 0; i < rectTransform.childCount; i++)
            {
                var child = rectTransform.GetChild(i) as RectTransform;

                if (!child || child == null || !child.gameObject.activeInHierarchy)
                    continue;

                if (child.GetComponent<ILayoutIgnorer>()?.ignoreLayout == true && !_forceAlign)
                    continue;

                _tracker.Add(this, child, DrivenTransformProperties.None);
            }
        }

        /// <summary>
        /// Places eligible children one after another from the left or top edge; margin holds the
        /// next inset and vel the counted extent. Example, horizontal PreferredSize with margin.x
        /// 10, margin.y 5, space 4 and children 50 and 30: the first child sits at inset 10 and the
        /// second at 64. vel is 54 + 34 = 88, minus the trailing 4 gives 84, and adding the two
        /// margins of 15 returns 99.
        /// </summary>
        private float align_children(int axis, ContentSizeFitter.FitMode fitMode)
        {
            var margin = axis == 0 ? _margin.x : _margin.z;
            var vel = 0f;
            var counted = false;
            var prop = axis == 0
                ? DrivenTransformProperties.AnchoredPositionX
                : DrivenTransformProperties.AnchoredPositionY;

            var edge = axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top;

            for (var i = 0; i < rectTransform.childCount; i++)
            {
                // Skips children that are not RectTransforms, are destroyed, or are inactive in
                // the hierarchy.
                var child = rectTransform.GetChild(i) as RectTransform;

                if (!child || child == null || !child.gameObject.activeInHierarchy)
                    continue;

                if (child.GetComponent<ILayoutIgnorer>()?.ignoreLayout == true && !_forceAlign)
                    continue;

                // The element is only checked for null; the size itself comes from LayoutUtility,
                // which queries every element on the child.
                var layout = get_layoutelement(child, axis);

                float size;

                if (layout != null)
                {
                    size = fitMode == ContentSizeFitter.FitMode.PreferredSize
                        ? LayoutUtility.GetPreferredSize(child, axis)
                        : LayoutUtility.GetMinSize(child, axis);
                    // Once any child with a layout element has been seen, size on this axis is
                    // driven for it and for every later driven child; children without one are
                    // moved but never registered.
                    prop |= axis == 0
                        ? DrivenTransformProperties.SizeDeltaX
                        : DrivenTransformProperties.SizeDeltaY;
                    _tracker.Add(this, child, prop);
                }
                else
                {
                    size = child.rect.size[axis];
                }

                child.SetInsetAndSizeFromParentEdge(edge, margin, size);

                // Spacing follows every placed child; the trailing one is removed from the total below.
                size += _space[axis];

                margin += size;

                // With forceAlign, an ignoring child still advances the next inset but adds
                // nothing to vel, so the returned size is shorter than the stacked span.
                if (child.GetComponent<ILayoutIgnorer>()?.ignoreLayout == true)
                    continue;

                vel += size;
                counted = true;
            }

            // With no counted children nothing is subtracted, and the result is just the two
            // margins.
            if (counted)
                vel -= _space[axis];

            var max = vel + (axis == 0 ? _margin.y + _margin.x : _margin.z + _margin.w);
            return max;
        }

        #region ILayoutController Interface

        void ILayoutController.SetLayoutHorizontal()
        {
            // The horizontal pass runs first, so the tracker is cleared only here.
            _tracker.Clear();
            handle_self_fitting_along_axis(0);
        }


        void ILayoutController.SetLayoutVertical()
        {
            handle_self_fitting_along_axis(1);
        }

        #endregion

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
        /// Stores the size this rect needs on one axis. With a fit set, it sums the children's
        /// preferred or minimum sizes plus spacing. With the fit Unconstrained and a use-child mode
        /// set, it takes the largest child's preferred size. With both Unconstrained, it keeps the
        /// current sizeDelta and adds no margins. Children that ignore layout are always excluded
        /// here, even with forceAlign.
        /// </summary>
        private void calculate_layout_input(int axis)
        {
            var fitMode = axis == 0 ? horizontalFit : verticalFit;
            var sum = 0f;

            if (fitMode == ContentSizeFitter.FitMode.Unconstrained)
            {
                fitMode = axis == 0 ? _horizontalUseChild : _verticalUseChild;

                if (fitMode != ContentSizeFitter.FitMode.Unconstrained)
                {
                    for (var i = 0; i < rectTransform.childCount; i++)
                    {
                        var child = rectTransform.GetChild(i) as RectTransform;

                        if (!child || child == null || !child.gameObject.activeInHierarchy)
                            continue;

                        if (child.GetComponent<ILayoutIgnorer>()?.ignoreLayout == true)
                            continue;

                        var layout = get_layoutelement(child, axis);

                        // Only the preferred size is used here, whichever non-Unconstrained
                        // use-child mode is set.
                        var size = layout != null
                            ? LayoutUtility.GetPreferredSize(child, axis)
                            : child.rect.size[axis];


                        if (sum < size)
                        {
                            sum = size;
                        }
                    }
                }
                else
                {
                    _preferSize[axis] = rectTransform.sizeDelta[axis];
                    return;
                }
            }
            else
            {
                var placed = false;
                for (var i = 0; i < rectTransform.childCount; i++)
                {
                    var child = rectTransform.GetChild(i) as RectTransform;

                    if (!child || child == null || !child.gameObject.activeInHierarchy)
                        continue;

                    if (child.GetComponent<ILayoutIgnorer>()?.ignoreLayout == true)
                        continue;

                    var layout = get_layoutelement(child, axis);

                    float size;

                    if (layout != null)
                    {
                        size = fitMode == ContentSizeFitter.FitMode.PreferredSize
                            ? LayoutUtility.GetPreferredSize(child, axis)
                            : LayoutUtility.GetMinSize(child, axis);
                    }
                    else
                    {
                        size = child.rect.size[axis];
                    }

                    // Spacing is added between counted children, not after the last.
                    if (placed)
                        size += _space[axis];
                    placed = true;

                    sum += size;
                }
            }

            // Example: two children 50 and 30 high with space.y 4 and margins z and w of 6 give 50
            // + 34 + 12 = 96.
            var margin = axis == 0 ? _margin.x + _margin.y : _margin.z + _margin.w;

            _preferSize[axis] = sum + margin;
        }

        void ILayoutElement.CalculateLayoutInputHorizontal()
        {
            calculate_layout_input(0);
        }

        void ILayoutElement.CalculateLayoutInputVertical()
        {
            calculate_layout_input(1);
        }

        #region ILayoutElement Interface

        /// <summary>
        /// Min and preferred both report _preferSize, and flexible is -1, so this rect never claims
        /// leftover space.
        /// </summary>
        public float minWidth => _preferSize.x;

        public float preferredWidth => _preferSize.x;

        public float flexibleWidth => -1;

        public float minHeight => _preferSize.y;

        public float preferredHeight => _preferSize.y;

        public float flexibleHeight => -1;
        public int layoutPriority => 0;

        #endregion

        #region utils

        /// <summary>
        /// Runs the input calculation for this axis on every layout element of the child so their
        /// values are current. It then returns the element with the highest layoutPriority (the
        /// first one on ties), or null when there is none.
        /// </summary>
        private static ILayoutElement get_layoutelement(Component child, int axis)
        {
            using (var recycle = new RecycleListVO<ILayoutElement>())
            {
                child.GetComponents(recycle.list);
                
                ILayoutElement layout = null;
                for (var j = 0; j < recycle.list.Count; j++)
                {
                    var element = recycle.list[j];
                    if (axis == 0)
                    {
                        element.CalculateLayoutInputHorizontal();
                    }
                    else
                    {
                        element.CalculateLayoutInputVertical();
                    }

                    if (layout == null || element.layoutPriority > layout.layoutPriority)
                    {
                        layout = element;
                    }
                }

                return layout;
            }
        }

        #endregion

        private bool isRootLayoutGroup
        {
            get
            {
                if (!transform.parent) return true;

                // A group counts as root when it has no parent or its parent has no ILayoutGroup.
                return transform.parent.GetComponent(typeof(ILayoutGroup)) == null;
            }
        }
    }
}
