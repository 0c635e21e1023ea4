/*
 * Checks that a UITween with playOnAwake, set up on an inactive panel, fades its CanvasGroup to
 * the target alpha when the panel is first activated. TickerCenter's nested driver component is
 * made to exist first so the tween gets ticked.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using global::pure.ticker;
using global::pure.ui;
using global::pure.utils.memory;
using mono.ui.utils;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	[Collection("UnityPlayerLoop")]
	public class UITweenFirstEnableTests
	{
		// A panel's UITween with playOnAwake fades its CanvasGroup the first time it is enabled.
		[Fact]
		public void PlayOnAwakeTweenRunsOnTheFirstEnable()
		{
			PlayerLoopStandIn.Reset();
			RuntimeHelpers.RunClassConstructor(typeof(TickerCenter).TypeHandle);
			var driver = typeof(TickerCenter).GetNestedType("ticker", BindingFlags.NonPublic);
			// The driver is added to the long-lived object only when none is found, so repeated
			// runs never add a second one.
			if (Object.FindObjectsOfType(driver).Length == 0) GameObjectUtils.longLiveObject.AddComponent(driver);
			var go = new GameObject("panel", typeof(RectTransform), typeof(CanvasGroup));
			// The panel stays inactive while the tween is configured, so its first enable already
			// sees datas, duration and playOnAwake.
			go.SetActive(false);
			var tween = go.AddComponent<UITween>();
			tween.datas = new[] { new UITweenData { parameter = UITweenParameter.Alpha, value = 0.5f } };
			tween.duration = 0.05f;
			tween.playOnAwake = true;
			go.SetActive(true);
			// Waits at most 200 frames of 5 ms and stops as soon as the tween does; the 0.05 s
			// duration ends well inside that.
			for (int i = 0; i < 200 && tween.isPlaying; i++)
			{
				Thread.Sleep(5);
				PlayerLoopStandIn.Step();
			}
			Assert.Equal(0.5f, go.GetComponent<CanvasGroup>().alpha);
		}
	}
}
