using System;
using mono.ui.controls;
using mono.ui.elements;
using mono.ui.grid;
using pure.utils.memory;
using UnityEngine;

namespace tests.game
{
	static class DataPanes
	{
		// hotfix's UIDataPane, 150 px high, over its ScrollView prefab, in one column of 40 px rows;
		// extra adds what a case needs to the pane's GameObject before it wakes
		internal static UIDataPane Make(Action<GameObject> extra = null)
		{
			PlayerLoopStandIn.Reset();
			GameObjectPool.ClearPool(LifeMode.LongLife);
			var prefab = new GameObject("scroll", typeof(RectTransform));
			var content = new GameObject("content", typeof(RectTransform));
			content.transform.SetParent(prefab.transform, false);
			prefab.AddComponent<ScrollView>().content = (RectTransform)content.transform;
			var go = new GameObject("list", typeof(RectTransform));
			((RectTransform)go.transform).sizeDelta = new Vector2(100, 150);
			go.SetActive(false);
			var pane = go.AddComponent<UIDataPane>();
			pane.prefab = prefab;
			var layout = go.AddComponent<GridLayout_Align>();
			layout.size = 1;
			layout.columnWidth = 100;
			layout.rowHeight = 40;
			extra?.Invoke(go);
			go.SetActive(true);
			return pane;
		}
	}
}
