/*
 * Checks that SimpleEvent ignores a second AddListener of the same delegate, and that
 * RemoveAllListeners leaves no listener.
 */
using pure.utils.events.simple;
using Xunit;

namespace tests.pure
{
	public class SimpleEventTests
	{
		[Fact]
		public void ListenerAddedTwiceIsCalledOnceAndRemovalEmptiesTheEvent()
		{
			var ev = new SimpleEvent<int, int, int>();
			int sum = 0;
			System.Action<int, int, int> add = (a, b, c) => sum += a + b + c;
			ev.AddListener(add);
			ev.AddListener(add);
			ev.Invoke(1, 2, 3);
			// One call adds 1 + 2 + 3 = 6; a listener registered twice would give 12.
			Assert.Equal(6, sum);
			ev.RemoveAllListeners();
			Assert.False(ev.HasListener());
		}
	}
}
