/*
 * Lays out a floating text row and holds its animation parameters. As a layout element it reports
 * its size: width is the sum of child widths, each with space.x added, and height is the tallest
 * child. As a layout group it places children left to right from the left edge, zeroes their y and
 * resizes itself, recording driven properties in a tracker. The curves, start, end and duration
 * are stored for other code to read, and CalcOffset shifts start and end by a height-based amount.
 * set_dirty requests a rebuild on enable and whenever children change.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.ui
{
    public abstract class PBloodText_Dll : UIBehaviour, ILayoutElement, ILayoutGroup, ILayoutController
    {
        public Vector3 start = Vector3.zero;
        public Vector3 end = Vector3.zero;
        [Range(0,1)]
        public float percentOffset = 0;
        public float maxOffset = 10;
        private RectTransform _rect;
        public CanvasGroup canvasGroup;
        private DrivenRectTransformTracker _tracker;
        public RectTransform rectTransform
        {
            get
            {
                if(!_rect) { _rect = GetComponent<RectTransform>();}
                return _rect;
            }
        }
        public AnimationCurve xCurve = new AnimationCurve();
        public AnimationCurve yCurve = new AnimationCurve();
        public AnimationCurve zCurve = new AnimationCurve();
        public AnimationCurve scaleCurve = new AnimationCurve();
        public AnimationCurve alphaCurve = new AnimationCurve();
        /// <summary>
        /// Filled in OnEnable with the x, y and z curves so they can be indexed by axis; the
        /// entries are null before the first enable.
        /// </summary>
        public AnimationCurve[] corrdCurves { get; } = new AnimationCurve[3];
        public Vector2 space = Vector2.zero;
        [Range(0.1f,5)]
        public float duration = 0.5f;
        protected override void OnEnable()
        {
            base.OnEnable();
            corrdCurves[0] = xCurve;
            corrdCurves[1] = yCurve;
            corrdCurves[2] = zCurve;
            set_dirty();
        }

        public void SetAlpha(float val)
        {
            if(canvasGroup)canvasGroup.alpha = val;
        }

        /// <summary>
        /// Example: height 50, percentOffset 0.1 and maxOffset 10 give an offset of 5, so v0.y is
        /// start.y+5 and v1.y is end.y+10. A height of 200 caps the offset at 10.
        /// </summary>
        public void CalcOffset(float height,out Vector3 v0,out Vector3 v1)
        {
            v0 = start;
            v1 = end;
            var offset = Mathf.Min(maxOffset, height * percentOffset);
            v0.y += offset;
            v1.y += offset + offset;
        }

        /// <summary>
        /// Skips missing, inactive and ignoreLayout children. A child's size is its preferred size
        /// when it has an ILayoutElement, otherwise its rect size. Example: widths 20 and 30 with
        /// space.x 4 put the children at 0 and 24, and the row width becomes 58, trailing spacing
        /// included.
        /// </summary>
        private void handle_self_fitting_along_axis(int axis)
        {
            float totalSize = 0;
            if (axis == 0)
            {
                float pos = 0;
                for (int i = 0; i < rectTransform.childCount; i++)
                {
                    var child = rectTransform.GetChild(i) as RectTransform;
                    if(!child || (Object)child == null || !child.gameObject.activeInHierarchy)continue;
                    var ignorer = child.GetComponent<ILayoutIgnorer>();
                    if (ignorer != null && ignorer.ignoreLayout) continue;
                    var element = child.GetComponent<ILayoutElement>();
                    float size = element != null ? LayoutUtility.GetPreferredWidth(child) : child.rect.size[axis];
                    _tracker.Add(this,child,DrivenTransformProperties.AnchoredPositionX);
                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,pos,size);
                    size += space[axis];
                    pos += size;
                    totalSize += size;
                }
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,totalSize);
                _tracker.Add(this,rectTransform,DrivenTransformProperties.SizeDeltaX);
            }
            else
            {
                for (int i = 0; i < rectTransform.childCount; i++)
                {
                    var child = rectTransform.GetChild(i) as RectTransform;
                    if(!child || (Object)child == null || !child.gameObject.activeInHierarchy)continue;
                    var ignorer = child.GetComponent<ILayoutIgnorer>();
                    if (ignorer != null && ignorer.ignoreLayout) continue;
                    var element = child.GetComponent<ILayoutElement>();
                    float size = element != null ? LayoutUtility.GetPreferredHeight(child) : child.rect.size[axis];
                    var v = child.anchoredPosition;
                    // Only y is zeroed, so each child keeps the x set by the horizontal pass.
                    // Height is the tallest child, with no spacing.
                    v.y = 0;
                    child.anchoredPosition = v;
                    _tracker.Add(this,child,DrivenTransformProperties.AnchoredPositionY);
                    if (totalSize < size)
                    {
                        totalSize = size;
                    }
                }
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalSize);
                _tracker.Add(this,rectTransform,DrivenTransformProperties.SizeDeltaY);
            }

        }
        protected virtual void OnTransformChildrenChanged()
        {
            set_dirty();
        }

                /// <summary>
                /// Uses the same child filter and sizing as handle_self_fitting_along_axis but only
                /// records _preferSize. Spacing follows the same rule, so the reported width
                /// matches what the horizontal pass sets.
                /// </summary>
                private void calculate_layout_input(int axis)
        {
            float totalSize = 0;
            if (axis == 0)
            {
                for (int i = 0; i < rectTransform.childCount; i++)
                {
                    var child = rectTransform.GetChild(i) as RectTransform;
                    if(!child || (Object)child == null || !child.gameObject.activeInHierarchy)continue;
                    var ignorer = child.GetComponent<ILayoutIgnorer>();
                    if (ignorer != null && ignorer.ignoreLayout) continue;
                    var element = child.GetComponent<ILayoutElement>();
                    float size = element != null ? LayoutUtility.GetPreferredWidth(child) : child.rect.size[axis];
                    size += space[axis];
                    totalSize += size;
                }
                _preferSize[axis] = totalSize;
            }
            else
            {
                for (int i = 0; i < rectTransform.childCount; i++)
                {
                    var child = rectTransform.GetChild(i) as RectTransform;
                    if(!child || (Object)child == null || !child.gameObject.activeInHierarchy)continue;
                    var ignorer = child.GetComponent<ILayoutIgnorer>();
                    if (ignorer != null && ignorer.ignoreLayout) continue;
                    var element = child.GetComponent<ILayoutElement>();
                    float size = element != null ? LayoutUtility.GetPreferredHeight(child) : child.rect.size[axis];
                    if (totalSize < size)
                    {
                        totalSize = size;
                    }
                }
                _preferSize[axis] = totalSize;
            }

        }

        public void CalculateLayoutInputHorizontal()
        {
            calculate_layout_input(0);
        }

        public void CalculateLayoutInputVertical()
        {
            calculate_layout_input(1);
        }

        public virtual void SetLayoutHorizontal()
        {
            // The tracker is cleared only here. Unity's layout rebuild calls the horizontal pass
            // before the vertical one, so the vertical entries are added to a freshly cleared set.
            _tracker.Clear();
            handle_self_fitting_along_axis(0);
        }

        public virtual void SetLayoutVertical()
        {
            handle_self_fitting_along_axis(1);
        }

        /// <summary>
        /// Minimum equals preferred, and -1 for flexible means this element asks for no share of
        /// extra space.
        /// </summary>
        public float minWidth => _preferSize.x;
        public float preferredWidth => _preferSize.x;
        public float flexibleWidth => -1;
        public float minHeight => _preferSize.y;
        public float preferredHeight => _preferSize.y;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;

        private Vector2 _preferSize = Vector2.zero;

        /// <summary>
        /// Does nothing while inactive. During a layout rebuild the request is deferred one frame
        /// through a coroutine.
        /// </summary>
        private void set_dirty()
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
    }
}
