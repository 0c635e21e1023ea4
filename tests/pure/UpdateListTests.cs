/*
 * Checks that when the first ticker of a TickerHeap clears the heap during Execute, the pass stops
 * without calling the second ticker.
 */
using System;
using pure.ticker;
using Xunit;

namespace tests.pure
{
    public class UpdateListTests
    {
        class Ticker : ITicker
        {
            public Action<double> tick;
            public void Tick(double now) { tick(now); }
        }

        [Fact]
        public void TickerClearingItsHeapEndsThePass()
        {
            var heap = new TickerHeap();
            var second = 0;
            heap.Add(new Ticker { tick = t => heap.Clear() });
            heap.Add(new Ticker { tick = t => second++ });
            // The pass must stop at the Clear, so the second ticker never runs and size ends at 0.
            heap.Execute(1);
            Assert.Equal(0, second);
            Assert.Equal(0, heap.size);
        }
    }
}
