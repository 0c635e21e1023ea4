/*
 * Equality comparer for ActionMode values: two modes match only when equal, and each hashes to its
 * underlying integer.
 */
using System.Collections.Generic;


namespace game.mono.data {
    internal class ActionModelComparer : IEqualityComparer<ActionMode> {
        public bool Equals(ActionMode x, ActionMode y) {
            return x == y;
        }

        public int GetHashCode(ActionMode obj) {
            return (int) obj;
        }
    }
}
