/*
 * Checks that ObjectPool reuses released items, ignores a second release of the same item and
 * keeps its counts right. Also checks that CachePool still hands out an item after its first batch
 * is used up.
 */
using pure.utils.memory;
using Xunit;

namespace tests.pure
{
	public class PoolTests
	{
		class Item { public int gets; public bool released; }

		[Fact]
		public void ReleasedItemIsReusedAndDoubleReleaseIsIgnored()
		{
			// The first action runs on each Get and the second on Release, so gets reaches 2 when
			// the same item is taken a second time.
			var pool = new ObjectPool<Item>(i => i.gets++, i => i.released = true);
			var a = pool.Get();
			pool.Release(a);
			pool.Release(a);
			Assert.Equal(1, pool.countInactive);
			var b = pool.Get();
			Assert.Same(a, b);
			Assert.Equal(2, b.gets);
			Assert.True(b.released);
			Assert.Equal(1, pool.countAll);
			Assert.NotSame(b, pool.Get());
			Assert.Equal(2, pool.countActive);
		}

		class Cached : IRecycle { public void Reset() { } }

		[Fact]
		public void CachePoolWithStepAboveSizeRefillsWhenEmpty()
		{
			var pool = new CachePool<Cached>(10, 20);
			for (var i = 0; i < 10; i++) pool.Get();
			// Ten Gets use up the initial batch, so this eleventh Get depends on a refill.
			Assert.NotNull(pool.Get());
		}
	}
}
