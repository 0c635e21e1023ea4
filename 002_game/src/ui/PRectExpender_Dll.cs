/*
 * Resizes its own RectTransform to fit a target Graphic whenever the target's layout is marked
 * dirty. The callback is registered in OnEnable and removed in OnDisable. Along the chosen axis,
 * the size becomes the target's preferred size plus margins. When the target carries a
 * TextAutoSize_Dll, the target's width is first moved toward its preferred width, within that
 * component's maxWidth.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace game.ui
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class PRectExpender_Dll : UIBehaviour
	{
		public enum ExpandDir
		{
			Horizontal,
			Vertical
		}

		public Vector2 margin = Vector2.zero;
		public ExpandDir dir = ExpandDir.Vertical;

		public Graphic target = null;

		private TextAutoSize_Dll _textAutoSize;

		private RectTransform _targetTransform;

		private RectTransform _rect;

		protected override void OnEnable()
		{
			base.OnEnable();

			if (target)
			{
				target.RegisterDirtyLayoutCallback(OnTargetDirty);

				_textAutoSize = target.GetComponent<TextAutoSize_Dll>();
				_targetTransform = target.rectTransform;
			}
			else
			{
				_textAutoSize = null;
				_targetTransform = null;
			}

			
            _rect = GetComponent<RectTransform>();
		}

		private void OnTargetDirty()
		{
			// Callbacks that arrive while this component is inactive are ignored.
			if (!IsActive()) return;

			var size = _rect.sizeDelta;
			var tWidth = LayoutUtility.GetPreferredWidth(target.rectTransform);
			UpdateTargetPreferWidth(tWidth);

			if  (dir == ExpandDir.Horizontal)
			{				
				 // Both margin components are added on the chosen axis: a preferred size of 40
				 // with margin (5,5) gives 50.
				 size.x = tWidth + margin.x + margin.y;
			}
			else
			{
				// The width update above has already run, so the height is read after the target's
				// width has been set.
				var tHeit = GetTargetHeight();
				size.y = tHeit + margin.x + margin.y;
			}

			_rect.sizeDelta = size;
		}

        private void UpdateTargetPreferWidth(float targetPreferWidth)
        {
            if (_textAutoSize)
            {
                // Above maxWidth the target is capped. Below it, the target only grows to its
                // preferred width and is never narrowed here.
                if (targetPreferWidth > _textAutoSize.maxWidth)
                {
                    _targetTransform.SetSizeWithCurrentAnchors(
						RectTransform.Axis.Horizontal, _textAutoSize.maxWidth);
                }
                else if (_targetTransform.sizeDelta.x < targetPreferWidth)
                {
                    _targetTransform.SetSizeWithCurrentAnchors(
						RectTransform.Axis.Horizontal, targetPreferWidth);
                }
            }
        }

        private float GetTargetHeight()
        {
            return LayoutUtility.GetPreferredHeight(target.rectTransform);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (target) target.UnregisterDirtyLayoutCallback(OnTargetDirty);
        }
	}
}
