/*
 * Cell that shows its own index as text and takes its preferred size from the renderer's
 * sizeDelta. It borrows a pooled renderer just for the measurement when none is attached.
 */
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;

namespace game.ui
{
	public class DemoCell : SelectableItemBase
	{
		private Text _text;

		protected override void CalcPreferSize()
		{
			bool hadRenderer = renderer;

			if (!hadRenderer) {
				CreateTempRenderer(prefab);
			}

			DrawData();
			preferSize = renderer.sizeDelta;

			// A renderer borrowed only for measuring goes back to the pool, and the cell is
			// flagged dirty so it redraws once it is really shown.
			if (!hadRenderer) {
				ClearRenderer();
				isDirty = true;
			}
		}

		private void CreateTempRenderer(GameObject template)
		{
			renderer = GameObjectPool.Get(template, LifeMode.LongLife).GetComponent<RectTransform>();
			if (renderer != null) {
				renderer.gameObject.SetActive(true);
				OnRenderInit();
			}
		}

		protected override void OnRenderInit()
		{
			_text = renderer.GetComponentInChildren<Text>();
			DrawData();
		}

		protected override void OnRenderClear()
		{
			_text = null;
		}

		protected override void DrawData()
		{
			if (_text) {
				_text.text = index.ToString();
			}
		}
	}
}
