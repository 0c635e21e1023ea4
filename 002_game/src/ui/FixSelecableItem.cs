/*
 * Wraps an existing GameObject as a list item instead of a pooled prefab instance. The constructor
 * takes its RectTransform, hides a focus child and restores its UI language. Creating, clearing
 * and moving the renderer do nothing, so the object stays where it is.
 */
using pure.ui;
using UnityEngine;
using pure.lang;
using pure.utils.debug;
using pure.utils.memory;

namespace game.ui
{
	public class FixSelecableItem : SelectableItemBase
	{

		public FixSelecableItem(GameObject go)
		{
			renderer = go.GetComponent<RectTransform>();
			RectTransform f = renderer.Find("focus") as RectTransform;
			if (f) {
				GameObjectUtils.SetActive(f.gameObject, false);
				focus = f.gameObject;
			}
			
			UILangManager.RestoreUILange(renderer);
		}

		private bool _inited = false;
		protected override void CreateRenderer(GameObject template, RectTransform p)
		{
		}

		protected override void ClearRenderer()
		{
		}

		public override void AddToParent(RectTransform parent)
		{
			// The action's init hook runs only on the first AddToParent; later calls just keep the
			// flag set.
			if (!_inited && itemAction != null)
			{
				itemAction.OnInit(this,data);
			}

			_inited = true;
		}

		public override void RemoveFromParent(bool autoDispose)
		{
			if (autoDispose) {
				Dispose();
			}
		}

		protected override void CalcPreferSize()
		{
			throw new System.NotImplementedException("not suppose happen");
		}

		protected override void InternalMove(bool onInital)
		{
		}
	}
}
