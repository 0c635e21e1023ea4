/*
 * Sizes its RectTransform to the Text on the same object. The width is the text's preferred width
 * capped at maxWidth, the height is the preferred height, and each gets expend added. The sizes it
 * sets are also reported as its layout element values with priority 1, so layout queries on this
 * object use them instead of the Text's own values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace game.ui
{
	public abstract class TextAutoSize_Dll : UIBehaviour, ILayoutSelfController, ILayoutElement
	{
		public Vector2 expend;

		[System.NonSerialized]
		private RectTransform _rect;

		private DrivenRectTransformTracker _tracker;
		private Text _target;

		/// <summary>
		/// The size last written on each axis, returned as both the min and the preferred size.
		/// </summary>
		private Vector2 _preferSize = Vector2.zero;

		public float maxWidth = 370;

		public RectTransform rectTransform
		{
			get { return _rect ?? (_rect = GetComponent<RectTransform>()); }
		}

		protected override void OnEnable()
		{
			base.OnEnable();

            // Only the Text on this same object is used; without one, nothing is marked or
            // resized.
            if (!_target) _target = GetComponent<Text>();

            if (_target)
			{
				mark_dirty();
			}
		}

		private void mark_dirty()
		{
			if (!IsActive()) return;

			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
		}

		protected override void OnDisable()
		{
			_tracker.Clear();
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
			base.OnDisable();
		}

		void ILayoutController.SetLayoutHorizontal()
		{
			// The horizontal pass runs before the vertical one, so clearing here starts each pass
			// with no driven properties.
			_tracker.Clear();
			calc_self_fitting_alone_axis(0);
		}

		void ILayoutController.SetLayoutVertical()
		{
			calc_self_fitting_alone_axis(1);
		}

		private void calc_self_fitting_alone_axis(int axis)
		{
			if (!_target) return;

			if (axis == 0)
			{
				_target.CalculateLayoutInputHorizontal();
			}
			else
			{
				_target.CalculateLayoutInputVertical();
			}

			if (axis == 0)
			{
				// Preferred width 500, maxWidth 370 and expend.x 20 give 390; preferred width 100
				// gives 120.
				float size = Mathf.Min(_target.preferredWidth, maxWidth) + expend[axis];
				_tracker.Add(this, rectTransform, DrivenTransformProperties.SizeDeltaX);
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);

				_preferSize[axis] = size;
			}
			else
			{
				// Height has no cap. It is measured after the width has been set, so text wrapped
				// at the capped width shows in it.
				float size = _target.preferredHeight + expend[axis];

				_tracker.Add(this, rectTransform, DrivenTransformProperties.SizeDeltaY);
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);

				_preferSize[axis] = size;
			}
		}

		void ILayoutElement.CalculateLayoutInputHorizontal()
		{		
			calc_self_fitting_alone_axis(0);
		}

		void ILayoutElement.CalculateLayoutInputVertical()
		{
			calc_self_fitting_alone_axis(1);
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
			get { return 1; }
		}
	}
}
