/*
 * Dirty-flag set over InvalidateType bits. Invalidate ORs flags in, Validate clears them, and
 * IsInvalidate reports whether any of the given bits is still set. Because it is a struct, changes
 * must be made through the field or variable that holds it, not through a copy.
 */
namespace pure.utils.task {
	public struct InvalidateCache {
		private InvalidateType _mask;

		public InvalidateCache(InvalidateType val = InvalidateType.Nothing) {
			this._mask = val;
		}

		public void Invalidate(InvalidateType property = InvalidateType.All) {
			this._mask |= property;
		}

		public bool IsInvalidate(InvalidateType property, InvalidateType args) {
			return IsInvalidate(property) || IsInvalidate(args);
		}

		public void Validate(InvalidateType property) {
			this._mask = this._mask & ~property;
		}

		public bool IsInvalidate(InvalidateType property) {
			return (_mask & property) != InvalidateType.Nothing;
		}

		public bool hasInvalide { get { return _mask != InvalidateType.Nothing; } }

		public void Clear() {
			this._mask = InvalidateType.Nothing;
		}

		public override string ToString() {
			return _mask.ToString();
		}
	}
}
