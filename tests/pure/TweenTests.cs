using pure.utils.tween;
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
				// Compared to 4 decimal places.
				Assert.Equal(0f, f(0f), 4);
				Assert.Equal(1f, f(1f), 4);
			}
			// QuadEaseIn at 0.5 gives 0.5² = 0.25, and QuadEaseOut gives 1 − 0.5² = 0.75.
			Assert.Equal(0.25f, TweenEasingFunctions.GetFunction(EaseType.QuadEaseIn)(0.5f), 4);
			Assert.Equal(0.75f, TweenEasingFunctions.GetFunction(EaseType.QuadEaseOut)(0.5f), 4);
		}

		[Fact]
		public void WaitForCompletionWaitsUntilTheTweenStops()
		{
			var tw = TweenLite<float>.Obtain().SetDuration(1);
			// Self tick lets the tween run without another ticker driving it.
			tw.SetSelfTick(true);
			tw.Play();
			var wait = tw.WaitForCompletion();
			Assert.True(wait.MoveNext());
			Assert.True(wait.MoveNext());
			tw.Stop();
			// Once stopped, the wait must end.
			Assert.False(wait.MoveNext());
			tw.Release();
		}
	}
}
