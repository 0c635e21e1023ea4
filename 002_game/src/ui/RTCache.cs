/*
 * Holds a render texture request as a width, height and HDR flag, with value equality over all
 * three fields so two requests can be compared or used as dictionary keys.
 */
namespace game.ui
{
	public struct RTCache
	{
		internal int w;
		internal int h;
		internal bool hdr;

		internal RTCache(int pw = 0, int ph = 0, bool phdar = false)
		{
			w = pw;
			h = ph;
			hdr = phdar;
		}

		/// <summary>
		/// Truncates each dimension to an int and raises it to at least 64, so a size of (30.7,
		/// 200) becomes 64 by 200.
		/// </summary>
		internal RTCache(UnityEngine.Vector2 size, bool phdar)
			: this(System.Math.Max((int)size.x, 64), System.Math.Max((int)size.y, 64), phdar)
		{
		}

		internal bool IsSame(RTCache c)
		{
			if (w != c.w) return false;
			if (h != c.h) return false;
			return hdr == c.hdr;
		}

		public static bool operator ==(RTCache lhs, RTCache rhs)
		{
			return lhs.w == rhs.w && lhs.h == rhs.h && lhs.hdr == rhs.hdr;
		}

		public static bool operator !=(RTCache lhs, RTCache rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Combines w with h shifted left by two; equal values always give equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			int hdrValue = hdr ? 1 : 0;
			return w ^ h << 2 ^ hdrValue >> 2;
		}

		public override bool Equals(object other)
		{
			if (!(other is RTCache)) return false;
			RTCache c = (RTCache)other;
			return w == c.w && h == c.h && hdr == c.hdr;
		}
	}
}
