/*
 * Holds a pair of integer map coordinates, x and y, as a mutable value type.
 */
namespace game.mono.fow {
    public struct FowMapPos {
        public int x;
        public int y;

        public FowMapPos(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
}
