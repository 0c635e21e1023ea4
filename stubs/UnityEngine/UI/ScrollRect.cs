// Unity stand-in: UnityEngine.UI.ScrollRect. Its content moves inside the viewport: by the scroll wheel
// (OnScroll) or by setting the normalized position (0 = content's left/bottom edge at the viewport's,
// 1 = right/top edge). Clamped and Elastic keep the content over the viewport (elastic springs back at
// once: nothing is animated), and listeners hear the new position after the frame's LateUpdate. An
// AutoHide scrollbar shows only while the content is larger than the viewport on its axis. No drag
// input reaches it, so the content never coasts.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, ILayoutGroup
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public enum ScrollbarVisibility
        {
            Permanent,
            AutoHide,
            AutoHideAndExpandViewport
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        Vector2 m_PrevPosition;
        Vector2 m_PrevNormalized;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1.0f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }

        RectTransform viewRect
        {
            get { return m_Viewport ? m_Viewport : (RectTransform)transform; }
        }

        // the content's rect in the viewport's space; a content smaller than the viewport counts as
        // the viewport's size, placed by the content's pivot
        Bounds contentBounds()
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            var view = viewRect;
            var b = new Bounds(view.InverseTransformPoint(corners[0]), Vector3.zero);
            for (int i = 1; i < 4; i++) b.Encapsulate(view.InverseTransformPoint(corners[i]));
            var viewSize = view.rect.size;
            var size = b.size;
            var center = b.center;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = viewSize[axis] - size[axis];
                if (excess > 0)
                {
                    center[axis] -= excess * (m_Content.pivot[axis] - 0.5f);
                    size[axis] = viewSize[axis];
                }
            }
            return new Bounds(center, size);
        }

        float getNormalized(int axis)
        {
            if (!m_Content) return 0;
            var view = viewRect.rect;
            var b = contentBounds();
            float hidden = b.size[axis] - view.size[axis];
            if (hidden <= 0)
                return b.min[axis] > view.min[axis] ? 1 : 0;
            return (view.min[axis] - b.min[axis]) / hidden;
        }

        void setNormalized(float value, int axis)
        {
            if (!m_Content) return;
            // Unity first forces any pending canvas layout to finish, so the bounds reflect this
            // frame's sizes; here the content and viewport rects are read as they stand.
            var view = viewRect.rect;
            var b = contentBounds();
            float hidden = b.size[axis] - view.size[axis];
            float offset = view.min[axis] - value * hidden - b.min[axis];
            if (Mathf.Abs(offset) <= 0.01f) return;
            var pos = m_Content.anchoredPosition;
            pos[axis] += offset;
            m_Content.anchoredPosition = pos;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                setNormalized(value.x, 0);
                setNormalized(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return getNormalized(0); }
            set { setNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return getNormalized(1); }
            set { setNormalized(value, 1); }
        }

        // the move that brings the content back over the viewport on the scrolling axes
        Vector2 clampOffset()
        {
            var offset = Vector2.zero;
            if (!m_Content || movementType == MovementType.Unrestricted) return offset;
            var view = viewRect.rect;
            var b = contentBounds();
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !m_Horizontal : !m_Vertical) continue;
                if (b.min[axis] > view.min[axis]) offset[axis] = view.min[axis] - b.min[axis];
                else if (b.max[axis] < view.max[axis]) offset[axis] = view.max[axis] - b.max[axis];
            }
            return offset;
        }

        // the wheel moves the content against the notch; with one scrolling axis, the larger delta
        // drives it
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || !m_Content) return;
            var delta = data.scrollDelta;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
                delta.x = 0;
            }
            if (m_Horizontal && !m_Vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
                delta.y = 0;
            }
            // Unity negates only the vertical delta, before the remapping above, and then adds the
            // delta. Any movement taken from the horizontal delta therefore goes the opposite way
            // there, while here the whole delta is subtracted.
            m_Content.anchoredPosition -= delta * scrollSensitivity;
            if (movementType == MovementType.Clamped)
                m_Content.anchoredPosition += clampOffset();
        }

        // nothing gives the content a velocity here, so there is no movement to stop
        public virtual void StopMovement()
        {
        }

        protected virtual void LateUpdate()
        {
            if (!m_Content) return;
            var offset = clampOffset();
            if (offset != Vector2.zero)
                m_Content.anchoredPosition += offset;
            var normalized = normalizedPosition;
            if (m_Content.anchoredPosition != m_PrevPosition || normalized != m_PrevNormalized)
            {
                m_PrevPosition = m_Content.anchoredPosition;
                m_PrevNormalized = normalized;
                updateScrollbarVisibility();
                m_OnValueChanged.Invoke(normalized);
            }
        }

        void updateScrollbarVisibility()
        {
            if (!m_Content) return;
            var view = viewRect.rect;
            var b = contentBounds();
            showScrollbar(horizontalScrollbar, horizontalScrollbarVisibility, b.size.x > view.width + 0.01f);
            showScrollbar(verticalScrollbar, verticalScrollbarVisibility, b.size.y > view.height + 0.01f);
        }

        static void showScrollbar(Scrollbar bar, ScrollbarVisibility visibility, bool needed)
        {
            // Unity sets a Permanent scrollbar active exactly while its axis is enabled by
            // horizontal or vertical; this stub leaves a Permanent scrollbar untouched.
            if (!bar || visibility == ScrollbarVisibility.Permanent) return;
            if (bar.gameObject.activeSelf != needed) bar.gameObject.SetActive(needed);
        }

        public virtual void SetLayoutHorizontal()
        {
            // Unity's ScrollRect also places the scrollbars here by the spacing values and shrinks
            // the viewport for AutoHideAndExpandViewport. Each frame it also sets the scrollbars'
            // value and size from the content. This stub only shows or hides the scrollbars, so
            // the spacing is never used and AutoHideAndExpandViewport acts as AutoHide.
            updateScrollbarVisibility();
        }

        public virtual void SetLayoutVertical()
        {
            updateScrollbarVisibility();
        }
    }
}
