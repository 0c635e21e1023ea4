/*
 * Drives one self-ticked float tween by hand through a TweenManager's clock, checking the delay,
 * the ping-pong loops, the values sent to OnExecute and the single completion.
 */
using System.Collections.Generic;
using pure.utils.tween;
using Xunit;

namespace tests.pure
{
	public class TweenLiteTests
	{
		[Fact]
		public void SelfTickedTweenRunsItsDelayEaseLoopsAndCompletes()
		{
			var values = new List<float>();
			var completed = 0;
			var tw = TweenLite<float>.Obtain()
				.SetStartValue(0).SetEndValue(10).SetDuration(1).SetDelay(0.5f)
				.SetLoopType(TweenWrapMode.PingPong).SetLoopCount(2)
				.OnExecute(values.Add).OnComplete(t => completed++);
			tw.SetSelfTick(true);
			// Turning autoCleanUp off keeps the tween readable for the state check after it
			// completes.
			tw.autoCleanUp = false;
			// Tweens read the manager's clock, which its Tick sets.
			var clock = new TweenManager();
			var now = 100.0;
			clock.Tick(now);
			tw.Play();
			// At 100.0 the tween is still inside its 0.5 s delay, so nothing is executed.
			tw.Update();
			Assert.Empty(values);
			// The clock reaches 100.5, 101.0, 102.0, 102.5 and 103.5 in turn.
			foreach (var dt in new[] { 0.5, 0.5, 1.0, 0.5, 1.0 })
			{
				now += dt;
				clock.Tick(now);
				tw.Update();
			}
			// delay ends at 100.5; then 0.5 into cycle 1, 0.5 into cycle 2 (backwards), end
			Assert.Equal(new[] { 0f, 5f, 5f, 0f }, values);
			Assert.Equal(1, completed);
			Assert.Equal(TweenState.STOPPED, tw.state);
		}
	}
}
