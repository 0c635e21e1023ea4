using mono.ui.controls;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class UIEffectTests
	{
		// An effect of 1 s played twice half a second apart: once both have run, neither instance
		// is left under the effect.
		[Fact]
		public void OverlappingPlaysReturnBothInstances()
		{
			PlayerLoopStandIn.Reset();
			var go = new GameObject("effect", typeof(RectTransform));
			go.SetActive(false);
			var effect = go.AddComponent<UIEffect>();
			effect.prefab = new GameObject("sparkle", typeof(RectTransform));
			go.SetActive(true);
			var container = go.transform.GetChild(0);

			effect.Play();
			PlayerLoopStandIn.Step(0.5f);
			effect.Play();
			Assert.Equal(2, container.childCount);
			for (int i = 0; i < 4; i++) PlayerLoopStandIn.Step(0.5f);
			Assert.Equal(0, container.childCount);
			Object.DestroyImmediate(go);
			Object.DestroyImmediate(effect.prefab);
		}
	}
}
