using pure.utils.tween;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	public class TweenTests
	{
		[Fact]
		public void EveryEaseStartsAtZeroAndEndsAtOne()
		{
			foreach (EaseType t in System.Enum.GetValues(typeof(EaseType)))
			{
				var f = TweenEasingFunctions.GetFunction(t);
				Assert.Equal(0f, f(0f), 4);
				Assert.Equal(1f, f(1f), 4);
			}
			Assert.Equal(0.25f, TweenEasingFunctions.GetFunction(EaseType.QuadEaseIn)(0.5f), 4);
			Assert.Equal(0.75f, TweenEasingFunctions.GetFunction(EaseType.QuadEaseOut)(0.5f), 4);
		}

		[Fact]
		public void WaitForCompletionWaitsUntilTheTweenStops()
		{
			var tw = TweenLite<float>.Obtain().SetDuration(1);
			tw.SetSelfTick(true);
			tw.Play();
			var wait = tw.WaitForCompletion();
			Assert.True(wait.MoveNext());
			Assert.True(wait.MoveNext());
			tw.Stop();
			Assert.False(wait.MoveNext());
			tw.Release();
		}

		// Plays a TweenData's tween for one second and returns the value read at the half and at the end,
		// rounded to three places.
		static float[] PlayForOneSecond(TweenData data, System.Func<float> read)
		{
			var tw = data.GetTween();
			Assert.NotNull(tw);
			tw.SetSelfTick(true);
			var clock = new TweenManager();
			clock.Tick(100);
			tw.Play();
			tw.Update();
			clock.Tick(100.5);
			tw.Update();
			var half = (float)System.Math.Round(read(), 3);
			clock.Tick(101.5);
			tw.Update();
			return new[] { half, (float)System.Math.Round(read(), 3) };
		}

		// A TweenData left at restoreAsComplete false moves its target to the end and keeps it there;
		// with restoreAsComplete set the start value comes back on completion.
		[Fact]
		public void DataTweenAnimatesAndRestoresOnlyWhenAsked()
		{
			var go = new GameObject("tweened", typeof(CanvasGroup));
			var group = go.GetComponent<CanvasGroup>();
			var rotate = new TweenData { parameter = TweenParamater.RotateZ, vector = new Vector3(0, 0, 90), duration = 1, transform = go.transform };
			Assert.Equal(new[] { 45f, 90f }, PlayForOneSecond(rotate, () => go.transform.eulerAngles.z));
			var move = new TweenData { parameter = TweenParamater.X, vector = new Vector3(4, 0, 0), duration = 1, transform = go.transform };
			Assert.Equal(new[] { 2f, 4f }, PlayForOneSecond(move, () => go.transform.position.x));
			var fade = new TweenData { parameter = TweenParamater.Alpha, value = 0.5f, duration = 1, canvasGroup = group };
			Assert.Equal(new[] { 0.75f, 0.5f }, PlayForOneSecond(fade, () => group.alpha));
			fade = new TweenData { parameter = TweenParamater.Alpha, value = 0f, duration = 1, canvasGroup = group, restoreAsComplete = true };
			Assert.Equal(new[] { 0.25f, 0.5f }, PlayForOneSecond(fade, () => group.alpha));
		}
	}
}
