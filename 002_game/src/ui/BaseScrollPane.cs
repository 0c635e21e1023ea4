/*
 * Base for panes built around a ScrollRect_Dll found among their children. DrawStyle locates it,
 * caches its content and viewport, applies the scroll style and subscribes to its value changes;
 * when there is none, it builds a bare top-left Content object instead. Each scroll change is
 * stored both as the raw normalized position and as a preset with y flipped, and queues a Scroll
 * invalidation. The float value field writes a preset that DrawScrollPreset applies to the
 * ScrollRect, and OnDisable drops the ScrollRect so the next DrawStyle finds it again.
 */
using UnityEngine;
using UnityEngine.UI;
using pure.ui;
using pure.utils.task;

namespace game.ui
{
    /** 滚动面板UI的基类
     * --- 依赖滚动面板，附加属性：
     * 1. border 滚动面板的边框宽度
     * 2. ScrollRect 中 Content 的设置
     * 3. ScrollRect 中 Viewport 的设置
     * 3. ScrollRect 的设置
     * --- 方法
     * 1. OnDimensionChange 滚动面板变化大小属性之后的重绘方法
     */
    public abstract class BaseScrollPane : UICore, IValueField<float>
    {
        protected RectTransform content { get; private set; }
        protected RectTransform viewport { get; private set; }
        protected ScrollRect_Dll clipRect { get; private set; }

        [SerializeField] private Vector4 _border = Vector4.zero;

        public Vector4 border
        {
            get { return _border; }
            set
            {
                if (_border != value)
                {
                    _border = value;
                    Invalidate(InvalidateType.Style);
                }
            }
        }

        [SerializeField] private ScrollViewStyle _scrollSetting = new ScrollViewStyle();
        public ScrollViewStyle scrollSetting { get { return _scrollSetting; } }

        protected override void OnDimensionChange()
        {
            // A size change is handled like a scroll change and queues a Scroll invalidation.
            Invalidate(InvalidateType.Scroll);
        }
        protected Vector2 scrollPosition { get; private set; }
        protected Vector2 scrollPreset { get; private set; }
        protected virtual void OnScrollChanged(Vector2 scroll)
        {
            if (scrollPosition != scroll)
            {
                scrollPosition = scroll;
                // The preset measures y from the top, so a ScrollRect value of (0, 0.8) is stored
                // as the preset (0, 0.2).
                scrollPreset = new Vector2(scroll.x, 1 - scroll.y);
                Invalidate(InvalidateType.Scroll);
            }
        }
        protected virtual void DrawScrollPreset()
        {
            if (clipRect)
            {
                Vector2 value = scrollPreset;
                // This undoes the y flip made in OnScrollChanged, then reads the position back so
                // that scrollPosition matches what the ScrollRect holds.
                value.y = 1 - value.y;
                clipRect.normalizedPosition = value;
                scrollPosition = clipRect.normalizedPosition;
            }
        }
        protected virtual bool CalcViewportRect(out Rect r)
        {
            if (viewport != null)
            {
                r = viewport.rect;

                // Width and height come from the viewport, and the origin from the content's local
                // position with x negated: content at (-120, 40) gives r.x 120 and r.y 40. Without
                // a viewport the result is Rect.zero and false.
                r.position = content.localPosition;

                r.x *= -1f;
                return true;
            }
            r = Rect.zero;
            return false;
        }

        protected override void DrawStyle()
        {
            if (clipRect)
            {
                // Unsubscribing first keeps repeated style redraws from adding OnScrollChanged
                // twice.
                clipRect.onValueChanged.RemoveListener(OnScrollChanged);
            }
            base.DrawStyle();
            clipRect = GetComponentInChildren<ScrollRect_Dll>();
            if (clipRect)
            {
                content = clipRect.content;
                content.anchoredPosition = Vector2.zero;
                // Without an assigned viewport, the ScrollRect's own RectTransform serves as one,
                // and it is then stretched over its parent.
                viewport = clipRect.viewport ? clipRect.viewport : clipRect.GetComponent<RectTransform>();
                UpdateContentSetting();
                viewport.anchorMin = Vector2.zero;
                viewport.anchorMax = Vector2.one;

                _scrollSetting.Update(clipRect);

                Image mask = viewport.GetComponent<Image>();
                if (mask) mask.raycastTarget = false;

                clipRect.onValueChanged.AddListener(OnScrollChanged);

                // Graphics on the ScrollRect object catch raycasts only when scrolling is enabled
                // on at least one axis.
                bool raycastAvailable = clipRect.horizontal || clipRect.vertical;

                Graphic[] graphics = clipRect.GetComponents<Graphic>();
                for (int i = 0; i < graphics.Length; i++) graphics[i].raycastTarget = raycastAvailable;
            }
            else
            {
                // With no ScrollRect, a Content object 300 units tall, anchored and pivoted at the
                // top-left, is created under this object, and clipRect stays null.
                content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();

                content.anchorMin = Vector2.up;
                content.anchorMax = Vector2.up;
                content.pivot = Vector2.up;
                content.sizeDelta = new Vector2(0, 300);
                content.SetParent(transform, false);
            }

        }

        protected virtual void UpdateContentSetting()
        {
            if (content)
            {
                content.anchorMin = Vector2.up;
                content.anchorMax = Vector2.up;
                content.pivot = Vector2.up;
            }
        }

        protected virtual void DrawLayout()
        {
            scrollSetting.DrawLayout(clipRect, viewport, border);
        }
        /// <summary>
        /// The value is clamped to 0..1 and applied only to the axes that are enabled; the other
        /// axis stays 0. It is applied on the next ScrollPreset redraw.
        /// </summary>
        void IValueField<float>.SetValue(float val)
        {
            val = Mathf.Clamp01(val);
            Vector2 dst = Vector2.zero;
            if (_scrollSetting.useHorizontal)
                dst.x = val;
            if (_scrollSetting.useVertical)
                dst.y = val;
            // DrawScrollPreset flips y back, so a vertical value of 1 becomes normalized y 0 on
            // the ScrollRect.
            scrollPreset = dst;
            Invalidate(InvalidateType.ScrollPreset);
        }

        protected override void OnDisable()
        {
            if (clipRect)
            {
                clipRect.onValueChanged.RemoveListener(OnScrollChanged);
                // Dropping the reference makes the next DrawStyle look the ScrollRect up again.
                clipRect = null;
            }
            base.OnDisable();
        }

        float IValueField<float>.GetValue()
        {
            if (clipRect)
            {
                // The horizontal position wins when both axes scroll. The result is 0 without a
                // ScrollRect or when neither axis scrolls.
                if (clipRect.horizontal) return clipRect.horizontalNormalizedPosition;
                if (clipRect.vertical) return clipRect.verticalNormalizedPosition;
            }
            return 0;
        }

        public enum HorizontalBarPlacement
        {
            Top = 0,
            Bottom = 1,
        }

        public enum VerticalBarPlacement
        {
            Left = 0,
            Right = 1,
        }
    }
}
