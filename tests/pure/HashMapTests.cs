using global::pure.database.structure;
using Xunit;

namespace tests.pure
{
	public class HashMapTests
	{
		[Fact]
		public void KeyAddedAgainAfterARemovalIsKeptOnce()
		{
			var map = new HashMap<int, float>();
			// 1 and 1 + Capacity start their probe in the same slot
			int other = 1 + map.Capacity;
			map.Add(1, 1f);
			map.Add(other, 2f);
			map.Remove(1);
			map.Add(other, 3f);

			Assert.Equal(1, map.Count);
			map.Remove(other);
			Assert.False(map.TryGet(other, out _));
		}
	}
}
