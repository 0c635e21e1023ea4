using UnityEngine;

namespace game.mono.isometric {
	/// <summary>
	/// Block of grid cells: columns x..xMax and rows y..yMax, upper bounds exclusive.
	/// </summary>
	public struct IntRange {
		public int x;
		public int y;
		public int xMax;
		public int yMax;

		public IntRange(int x, int y, int xMax, int yMax) {
			this.x = x;
			this.y = y;
			this.xMax = xMax;
			this.yMax = yMax;
		}

		public int width() {
			return this.xMax - this.x;
		}

		public int height() {
			return this.yMax - this.y;
		}

		/// <summary>
		/// Cells of cellW x cellH (world units, laid out from origin along x and z) that the area
		/// touches; the area's y axis is world z. A cell partly inside counts.
		/// </summary>
		public IntRange Calculator(Rect area, Vector3 origin, float cellW, float cellH) {
			if (cellW <= 0 || cellH <= 0) return new IntRange();
			return new IntRange(
				Mathf.FloorToInt((area.xMin - origin.x) / cellW),
				Mathf.FloorToInt((area.yMin - origin.z) / cellH),
				Mathf.CeilToInt((area.xMax - origin.x) / cellW),
				Mathf.CeilToInt((area.yMax - origin.z) / cellH));
		}

		/// <summary>
		/// Grows the block by n cells on every side.
		/// </summary>
		public IntRange Expend(int n) {
			return new IntRange(this.x - n, this.y - n, this.xMax + n, this.yMax + n);
		}

		/// <summary>
		/// Clamps the block to a grid of cols x rows.
		/// </summary>
		public IntRange Limite(int cols, int rows) {
			return new IntRange(
				Mathf.Clamp(this.x, 0, cols), Mathf.Clamp(this.y, 0, rows),
				Mathf.Clamp(this.xMax, 0, cols), Mathf.Clamp(this.yMax, 0, rows));
		}

		public bool InRange(int row, int col) {
			return col >= this.x && col < this.xMax && row >= this.y && row < this.yMax;
		}

		public static bool operator ==(IntRange a, IntRange b) {
			return a.x == b.x && a.y == b.y && a.xMax == b.xMax && a.yMax == b.yMax;
		}

		public static bool operator !=(IntRange a, IntRange b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			return obj is IntRange r && r == this;
		}

		public override int GetHashCode() {
			return ((this.x * 397 ^ this.y) * 397 ^ this.xMax) * 397 ^ this.yMax;
		}
	}
}
