/*
 * Serializable scroll-view settings. Update copies them onto a ScrollRect_Dll. DrawLayout
 * positions the viewport and scrollbars inside the scroll view's own rect, in local space with the
 * origin at the top-left and y growing downward; border holds the left, top, right and bottom
 * insets. Place applies each computed rect by anchoring the transform to its parent's top-left
 * corner.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace game.ui {
	[Serializable]
	public class ScrollViewStyle {

        [SerializeField]
        public bool useHorizontal = false;
        [SerializeField]
        public BaseScrollPane.HorizontalBarPlacement horizontalPlacement = BaseScrollPane.HorizontalBarPlacement.Bottom;
        [SerializeField]
        public float horizontalSpace = -3f;
        [SerializeField]
        public ScrollRect.ScrollbarVisibility horizontalBarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        [SerializeField]
        public Scrollbar.Direction horizontalDirecion = Scrollbar.Direction.LeftToRight;

        [SerializeField]
        public bool useVertical = true;
        [SerializeField]
        public BaseScrollPane.VerticalBarPlacement verticalPlacement = BaseScrollPane.VerticalBarPlacement.Right;
        [SerializeField]
        public float verticalSpace = -3f;
        [SerializeField]
        public ScrollRect.ScrollbarVisibility verticalBarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        [SerializeField]
        public Scrollbar.Direction verticalDirection = Scrollbar.Direction.BottomToTop;

        [SerializeField]
        public ScrollRect.MovementType movementType = ScrollRect.MovementType.Elastic;

        [SerializeField]
        public float elasticity = 0.1f;

        [SerializeField]
        public bool inertia = true;

        [SerializeField]
        public float decelerationRate = 0.135f;

        [SerializeField]
        public float sensitivity = 1f;

        [SerializeField]
        public Vector2 stepSize = Vector2.zero;

        [SerializeField]
        public Vector2 stepSensitivity = Vector2.one;

        [SerializeField]
        public int maxSteps = 10;

        [SerializeField]
        public bool restrictToTheBounds = true;
        
        internal void Update(ScrollRect_Dll scroll) {
            scroll.elasticity = elasticity;
            scroll.inertia = inertia;
            scroll.decelerationRate = decelerationRate;
            scroll.scrollSensitivity = sensitivity;
            scroll.movementType = movementType;

            scroll.horizontal = useHorizontal;
            // A disabled axis is forced to Permanent. An enabled axis maps every value except
            // Permanent to AutoHide, so AutoHideAndExpandViewport never reaches the ScrollRect and
            // only affects the bar layout in DrawLayout.
            scroll.horizontalScrollbarVisibility = useHorizontal
                ? (horizontalBarVisibility == ScrollRect.ScrollbarVisibility.Permanent
                    ? ScrollRect.ScrollbarVisibility.Permanent
                    : ScrollRect.ScrollbarVisibility.AutoHide)
                : ScrollRect.ScrollbarVisibility.Permanent;

            scroll.horizontalScrollbarSpacing = horizontalSpace;
            // The scrollbar is optional; its direction is set only when one is assigned.
            if (scroll.horizontalScrollbar)
            {
                scroll.horizontalScrollbar.direction = horizontalDirecion;
            }

            scroll.vertical = useVertical;
            scroll.verticalScrollbarVisibility = useVertical
                ? (verticalBarVisibility == ScrollRect.ScrollbarVisibility.Permanent
                    ? ScrollRect.ScrollbarVisibility.Permanent
                    : ScrollRect.ScrollbarVisibility.AutoHide)
                : ScrollRect.ScrollbarVisibility.Permanent;

            scroll.verticalScrollbarSpacing = verticalSpace;
            if (scroll.verticalScrollbar)
            {
                scroll.verticalScrollbar.direction = verticalDirection;
            }
            scroll.stepSize = stepSize;
            scroll.maxSteps = maxSteps;
            scroll.stepSensitivity = stepSensitivity;

            scroll.restrictToTheBounds = restrictToTheBounds;
        }

        internal void DrawLayout(ScrollRect_Dll scrollView, RectTransform viewport, Vector4 border) {
			if (!scrollView || !viewport)
				return;
			
			RectTransform rect = scrollView.transform as RectTransform;
            if (!rect) return;

			// The origin is zeroed so every later rect is relative to the scroll view's top-left
			// corner.
			Rect selfRect = rect.rect;
			selfRect.x = 0;
			selfRect.y = 0;
			
			RectTransform horBar = scrollView.horizontalScrollbar ? scrollView.horizontalScrollbar.transform as RectTransform : null;
			RectTransform verBar = scrollView.verticalScrollbar ? scrollView.verticalScrollbar.transform as RectTransform : null;
			
			// A disabled or missing bar contributes zero thickness to the calculations below.
			Rect horRect = useHorizontal && horBar ? horBar.rect : Rect.zero;
			Rect verRect = useVertical && verBar ? verBar.rect : Rect.zero;
			
			Rect vr = selfRect;
			
			//bar on top ; elsewise only reset y
			if (scrollView.horizontalScrollbar && useHorizontal) {
				// The viewport always loses the bar height plus the top and bottom borders, and
				// Top placement also shifts it down by the bar height. Example: height 300, bar
				// 20, borders 5 and 5 with the bar on top gives vr.y 25 and height 270.
				if (horizontalPlacement == BaseScrollPane.HorizontalBarPlacement.Top) {
					vr.y += horRect.height + border.y;
					vr.height -= horRect.height + border.y + border.w;
				} else {
					vr.y += border.y;
					vr.height -= horRect.height + border.y + border.w;
				}
			} else {
				vr.y += border.y;
				vr.height -= border.y + border.w;
			}
			
			// The same as above for width, with a Left bar shifting the viewport right.
			if (scrollView.verticalScrollbar && useVertical) {
				if (verticalPlacement == BaseScrollPane.VerticalBarPlacement.Left) {
					vr.x += verRect.width + border.x;
					vr.width -= verRect.width + border.x + border.z;
				} else {
					vr.x += border.x;
					vr.width -= verRect.width + border.x + border.z;
				}
			} else {
				vr.x += border.x;
				vr.width -= border.x + border.z;
			}
			
			//resize the viewport by border
			Place (viewport, vr);
			
			//now handle the scrollbar transform paddings
			Rect vrr = selfRect;
			
			// vrr is the track the bars run along. With AutoHideAndExpandViewport it follows the
			// viewport's x and width minus the vertical bar width, and shifts right by that width
			// when the vertical bar is on the Right.
			if (horizontalBarVisibility == ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport) {
				vrr.x = vr.x;
				vrr.width = vr.width - verRect.width;
				
				if(verticalPlacement == BaseScrollPane.VerticalBarPlacement.Right) {
					vrr.x += verRect.width;
				}
			} else if (useVertical && verBar) {
				//padding the vertical
				vrr.x += verRect.width;
				// Otherwise the track is inset by the vertical bar width on both sides; for
				// example, width 400 and bar 10 give x 10 and width 380.
				vrr.width -= verRect.width * 2;
			}
			
			if (verticalBarVisibility == ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport) {
				vrr.y = vr.y;
				vrr.height = vr.height - horRect.height;
				
				if (horizontalPlacement == BaseScrollPane.HorizontalBarPlacement.Bottom) {
					vrr.y += horRect.height;
				}
			} else if (useHorizontal && horBar) {
				//padding the horizontal
				vrr.y += horRect.height;
				vrr.height -= horRect.height * 2;
			}
			
			//rearrange the scrollbars
			if (useHorizontal && horBar) {
				// Bar length is track width minus horizontalSpace plus the vertical bar width. The
				// default space of -3 lengthens it, for example 380 - (-3) + 10 = 393.
				float x = vrr.width - horizontalSpace + verRect.width; 
				float ox;
				if (useVertical && verBar) {
					ox = verticalPlacement == BaseScrollPane.VerticalBarPlacement.Left
						? vrr.x + horizontalSpace
							: vrr.x - verRect.width;
				} else {
					ox = vrr.x;
				}
					
				// A Top bar sits just above the track; otherwise it starts at the track's bottom
				// edge, yMax.
				Place (horBar, horizontalPlacement == BaseScrollPane.HorizontalBarPlacement.Top
				             ? new Rect (ox, vrr.y-horRect.height, x, horRect.height)
				             : new Rect (ox, vrr.yMax, x, horRect.height));
			} 
			
			if (useVertical && verBar) {
				// Vertical counterpart: height minus verticalSpace plus the horizontal bar height,
				// with the bar placed left of the track or at its right edge, xMax.
				float y = vrr.height - verticalSpace + horRect.height;
				float oy;
				
				if(useHorizontal && horBar) {
					oy = horizontalPlacement == BaseScrollPane.HorizontalBarPlacement.Top ? vrr.y + verticalSpace : vrr.y - horRect.height;
				}else {
					oy = vrr.y;
				}
				
				
				
				Place (verBar, verticalPlacement == BaseScrollPane.VerticalBarPlacement.Left
				             ? new Rect (vrr.x - verRect.width, oy, verRect.width, y)
				             : new Rect (vrr.xMax, oy, verRect.width, y));
			}	
			
			if (scrollView) {
				// After the viewport and bars move, the ScrollRect is asked to recompute its own
				// layout on both axes.
				scrollView.SetLayoutHorizontal ();
				scrollView.SetLayoutVertical ();
			}
		}

		private static void Place(RectTransform transform, Rect rect) {
			// A rect exactly equal to Rect.zero, as from a zero-size source, leaves the transform
			// unchanged.
			if (!transform || rect == Rect.zero)
				return;
			
			transform.anchorMin = Vector2.up;
			transform.anchorMax = Vector2.up;
			transform.pivot = Vector2.up;

			// y is negated because the rects grow downward while anchored positions measured from
			// a top-left anchor grow upward.
			transform.anchoredPosition = new Vector2 (rect.x, -rect.y);
			transform.sizeDelta = new Vector2 (rect.width, rect.height);
		}
	}
}
