/*
 * Layout self-controller that places its RectTransform against the edges of a target rect. During
 * each layout pass it refreshes the layout input of the target's active layout elements. It then
 * reads the target's bounds against this object's parent and moves itself along each axis that has
 * snap flags, driving the anchored position on that axis through the tracker. Enabling, disabling
 * and SetDirty queue a layout rebuild, deferred by a frame when a rebuild is already running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using pure.refactor.attributes;
using pure.utils.memory;
using pure.ui;

using System;
using System.Collections;
using System.Collections.Generic;

namespace game.ui
{
    public abstract class RectSnap_Dll : UIBehaviour, ILayoutSelfController
    {
        /// <summary>
        /// Each name gives this rect's edge, then the target's edge: Left_Right puts this rect's
        /// left edge on the target's right edge. Several flags may be set, but on each axis only
        /// the first one in the order checked below is used.
        /// </summary>
        [Flags]
        public enum Snap
        {
            TopTop = 1 << 0,
            TopBottom = 1 << 1,
            BottomTop = 1 << 2,
            BottomBottom = 1 << 3,
            Left_Left = 1 << 4,
            Left_Right = 1 << 5,
            Right_Left = 1 << 6,
            Right_Right = 1 << 7,
        }

        /// <summary>
        /// These masks tell whether any horizontal or any vertical flag is set, so an axis with
        /// none is skipped.
        /// </summary>
        private const Snap HORIZONTAL =
            Snap.Left_Left |
            Snap.Left_Right |
            Snap.Right_Left |
            Snap.Right_Right;

        private const Snap VERTICAL =
            Snap.TopTop |
            Snap.TopBottom |
            Snap.BottomTop |
            Snap.BottomBottom;

        [SerializeField]
        private RectTransform _target = null;

        [SerializeField, EnumFlagAttribute]
        private Snap _snap = 0;


        private RectTransform _rectTransform;
        private DrivenRectTransformTracker _tracker;

        /// <summary>
        /// Target bounds from the latest internal_calc_target call; SetLayoutAt reads them.
        /// </summary>
        private Rect _targetRect;

        public RectTransform rectTransform
        {
            get
            {
                if (!_rectTransform)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            SetDirty();
        }

        private void SetLayoutAt(int axis)
        {
            // size[axis] is the width for axis 0 and the height for axis 1. It stays unchanged
            // while the position moves.
            float size = rectTransform.rect.size[axis];
            if (axis == 0)
            {
                bool snapped = false;
                float pos = 0f;
                // Insets count from the parent's left edge. With target x 100, xMax 160 and an own
                // width of 30, Left_Left gives 100, Left_Right 160, Right_Left 70 and Right_Right
                // 130.
                if ((_snap & Snap.Left_Left) != 0)
                {
                    pos = _targetRect.x;
                    snapped = true;
                }
                else if ((_snap & Snap.Left_Right) != 0)
                {
                    pos = _targetRect.xMax;
                    snapped = true;
                }
                else if ((_snap & Snap.Right_Left) != 0)
                {
                    pos = _targetRect.x - size;
                    snapped = true;
                }
                else if ((_snap & Snap.Right_Right) != 0)
                {
                    pos = _targetRect.xMax - size;
                    snapped = true;
                }
                if (snapped)
                {
                    _tracker.Add(this, rectTransform, DrivenTransformProperties.AnchoredPositionX);
                    // SetInsetAndSizeFromParentEdge anchors to that edge and sets position and
                    // size together.
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, pos, size);
                }
            }
            else
            {
                bool snapped = false;
                float pos = 0f;
                // Insets count from the parent's bottom edge, so the top snaps subtract the own
                // height. With target y 20, yMax 80 and an own height of 10, TopTop gives 70,
                // TopBottom 10, BottomTop 80 and BottomBottom 20.
                if ((_snap & Snap.TopTop) != 0)
                {
                    pos = _targetRect.yMax - size;
                    snapped = true;
                }
                else if ((_snap & Snap.TopBottom) != 0)
                {
                    pos = _targetRect.y - size;
                    snapped = true;
                }
                else if ((_snap & Snap.BottomTop) != 0)
                {
                    pos = _targetRect.yMax;
                    snapped = true;
                }
                else if ((_snap & Snap.BottomBottom) != 0)
                {
                    pos = _targetRect.y;
                    snapped = true;
                }
                if (snapped)
                {
                    _tracker.Add(this, rectTransform, DrivenTransformProperties.AnchoredPositionY);
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, pos, size);
                }
            }
        }

        private void internal_calc_target(Action<ILayoutElement> action)
        {
            using (var vo = new RecycleListVO<ILayoutElement>())
            {
                var nodes = vo.list;
                // GetComponents fills the borrowed list instead of allocating a new one.
                _target.GetComponents<ILayoutElement>(nodes);

                int nodesCount = nodes.Count;
                for (int i = 0; i < nodesCount; i++)
                {
                    var ele = nodes[i] as Behaviour;
                    // Only enabled, active Behaviours are refreshed; layout elements that are not
                    // Behaviours are skipped.
                    if (!ele || ele == null || !ele.isActiveAndEnabled)
                        continue;

                    // Components that resize during their layout calculation, such as
                    // TextAutoSize_Dll, do so here, before the bounds are read.
                    action(nodes[i]);
                }

                _targetRect = _target.GetBounds(transform.parent as RectTransform);
            }
        }

        public void SetLayoutHorizontal()
        {
            // Clearing here frees the properties driven in the previous pass. The vertical pass
            // does not clear, so its additions join this pass's additions.
            _tracker.Clear();
            if (!_target || (_snap & HORIZONTAL) == 0)
                return;

            internal_calc_target((o) => o.CalculateLayoutInputHorizontal());
            SetLayoutAt(0);
        }

        public void SetLayoutVertical()
        {
            if (!_target) return;

            if (!_target || (_snap & VERTICAL) == 0)
                return;

            internal_calc_target((o) => o.CalculateLayoutInputVertical());
            SetLayoutAt(1);
        }

        protected void SetDirty()
        {
            if (!IsActive())
                return;

            // A rebuild cannot be queued while a layout rebuild is running, so in that case the
            // mark is deferred one frame.
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            else
                StartCoroutine(DelayedSetDirty(rectTransform));
        }

        private static IEnumerator DelayedSetDirty(RectTransform rectTransform)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnDisable()
        {
            // Releases the driven position, then marks a rebuild so the surrounding layout reacts.
            _tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }
    }
}
