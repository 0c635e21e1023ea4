// A list's fade through its GridFade_Effect, as UIDataPane.FadeList hands it the list and the
// caller's callback.
using System.Collections.Generic;
using game.ui;
using mono.ui.controls;
using mono.ui.elements;
using mono.ui.grid;
using pure.utils.memory;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class ListFadeTests
	{
		[Fact]
		public void FadingAnEmptyListCallsBack()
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
			var fade = go.AddComponent<GridFade_Effect>();
			go.SetActive(true);
			pane.SetList(new List<object>());
			PlayerLoopStandIn.Step();

			bool done = false;
			fade.Fade(pane, CellFade_Dll.CellInOut.Out, () => done = true);
			PlayerLoopStandIn.Step();
			PlayerLoopStandIn.Step();
			Assert.True(done);
		}
	}
}
