using System.Collections.Generic;
using System.Threading;
using global::pure.utils.polygen;
using UnityEngine;
using Xunit;

namespace tests.pure
{
	public class ContourTests
	{
		static Texture2D Texture(params Vector2Int[] visible)
		{
			var tex = new Texture2D(4, 4);
			foreach (var p in visible)
				tex.SetPixels(p.x, p.y, 1, 1, new[] { Color.white }, 0);
			return tex;
		}

		[Fact]
		public void TransparentTextureHasNoContour()
		{
			Assert.Empty(PolygenUtils.GetTextureContours(Texture()));
		}

		[Fact]
		public void OnePixelIsItsOwnContour()
		{
			List<Vector2> contour = null;
			// its own thread: the shared pool may be capped and busy, and a hang must not stop the run
			var run = new Thread(() => contour = PolygenUtils.GetTextureContours(Texture(new Vector2Int(1, 2)))) { IsBackground = true };
			run.Start();
			Assert.True(run.Join(5000));
			Assert.Equal(new[] { new Vector2(1, 2) }, contour);
		}
	}
}
