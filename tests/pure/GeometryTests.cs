/*
 * Checks geometry helpers: RectMath2F clamping a point to a rect border and clipping a polygon to
 * a rect, UnsafeRepeatList dropping its oldest item when full, Perspective_LH mapping depth into
 * clip space, and PolygenUtils.Expend offsetting an outline.
 */
using System.Collections.Generic;
using global::pure.database.structure;
using global::pure.utils.mathTools;
using global::pure.utils.polygen;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	public class GeometryTests
	{
		[Fact]
		public void PointOutsideRectIsClampedToTheBorderTowardsIt()
		{
			var rect = new Rect(-50, -20, 100, 40);
			// The rect spans x -50..50 and y -20..20, so (10,5) is inside, nothing is clamped and
			// the call returns false.
			Assert.False(RectMath2F.Interset(rect, Vector2.zero, new Vector2(10, 5), out _));
			// The segment from the origin towards (100,10) meets x = 50 halfway along, so y = 10 ×
			// 0.5 = 5.
			Assert.True(RectMath2F.Interset(rect, Vector2.zero, new Vector2(100, 10), out var p));
			Assert.Equal(new Vector2(50, 5), p);
			// Towards (10,-80) the segment meets y = -20 a quarter of the way along, so x = 10 ×
			// 0.25 = 2.5.
			Assert.True(RectMath2F.Interset(rect, Vector2.zero, new Vector2(10, -80), out p));
			Assert.Equal(new Vector2(2.5f, -20), p);
		}

		[Fact]
		public void PolygonIsClippedToRect()
		{
			var square = new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) };
			// The rect covers x 2..12 and y -1..1. Its overlap with the 0..4 square is x 2..4, y
			// 0..1, which is the boundary asserted next.
			var clip = RectMath2F.PolygenIntersect(square, new Rect(2, -1, 10, 2));
			Assert.Equal(new Rect(2, 0, 2, 1), RectMath2F.CaculateBoundary(clip));
			Assert.Empty(RectMath2F.PolygenIntersect(square, new Rect(5, 5, 1, 1)));
		}

		[Fact]
		public unsafe void FullRepeatListDropsItsOldestItem()
		{
			var list = new UnsafeRepeatList<int>(3);
			for (int i = 1; i <= 4; i++)
				list.Add(i);
			Assert.Equal(3, list.Count);
			Assert.Equal(new[] { 2, 3, 4 }, list);
			// The indexer returns a pointer, read only while the block is pinned. Index 0 holds 2
			// because 1 was dropped when 4 was added.
			fixed (int* _ = list.FixBlock())
				Assert.Equal(2, *list[0]);
		}

		[Fact]
		public void PerspectiveMapsNearAndFarToClipEnds()
		{
			Perspective_LH.viewLH(90, 2, 1, 3, out var m);
			// Points at z -1 and -3 land on clip z -1 and 1, to four places.
			Assert.Equal(-1f, m.MultiplyPoint(new Vector3(0, 0, -1)).z, 4);
			Assert.Equal(1f, m.MultiplyPoint(new Vector3(0, 0, -3)).z, 4);
		}

		[Fact]
		public void PointOnStraightEdgeMovesWithTheEdge()
		{
			// (1,0,0) lies on the straight edge from (0,0,0) to (2,0,0). With an offset of -1 it
			// must move to (1,0,-1), just as the corner moves to (-1,0,-1).
			var square = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 2), new Vector3(0, 0, 2) };
			var grown = new List<Vector3>();
			PolygenUtils.Expend(square, grown, -1);
			Assert.Equal(new Vector3(-1, 0, -1), grown[0]);
			Assert.Equal(new Vector3(1, 0, -1), grown[1]);
		}
	}
}
