/*
 * Item whose preferred size comes from the layout system. It draws its data and makes every UICore
 * under the renderer draw at once. It then rebuilds the layout and reads the preferred width and
 * height when the root has an ILayoutElement, and otherwise falls back to sizeDelta. As in
 * DemoCell, a pooled renderer is borrowed for measuring when none is attached.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.UI;
using pure.lang;
using pure.utils;
using pure.utils.debug;
using pure.utils.memory;

namespace game.ui
{
	public sealed class SelectableItem : SelectableItemBase
	{
		protected override void CalcPreferSize()
		{
			var tempCreated = renderer;

			if (!tempCreated) {
				create_temp(prefab);
			}

			DrawData();
			using (var temp = new RecycleListVO<UICore>())
			{
				var coreList = temp.list;
				renderer.GetComponentsInChildren<UICore>(coreList);
				// Components draw before the rebuild so the layout measures their current content.
				foreach (var uiCore in coreList)
				{
					uiCore.DrawNow();
				}
			}
			var le = renderer.GetComponent<ILayoutElement>();
			var rt = renderer.GetComponent<RectTransform>();
			if (le != null) {

				LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
				preferSize =new Vector2(LayoutUtility.GetPreferredWidth(rt), LayoutUtility.GetPreferredHeight(rt));
			}
			else {
				
				preferSize = renderer.sizeDelta;
			}

			if (!tempCreated) {
				ClearRenderer();
				isDirty = true;
			}
		}
		private void create_temp(GameObject template)
		{
			renderer = GameObjectPool.Get(template, LifeMode.LongLife).GetComponent<RectTransform>();
			if (renderer != null) {
				renderer.gameObject.SetActive(true);
				OnRenderInit();
			}
		}

	}
}
