namespace game.mono.fow.core {
    /// <summary>
    /// Obstacle grid sampled at run time: a cell is passable unless a collider lies within
    /// heightRange below its centre (FowUtils.IsObstacle).
    /// </summary>
    internal class FowMapData : IFowMapData {
        private readonly bool[,] _passable;

        public FowMapData(int width, int height) {
            _passable = new bool[width, height];
        }

        public bool isPregeneration => false;

        public void GenerateMapData(float beginx, float beginy, float deltax, float deltay, float heightRange) {
            for (int i = 0; i < _passable.GetLength(0); i++) {
                for (int j = 0; j < _passable.GetLength(1); j++) {
                    _passable[i, j] = !FowUtils.IsObstacle(beginx, beginy, deltax, deltay, heightRange, i, j);
                }
            }
        }

        public bool this[int i, int j] => _passable[i, j];
    }
}
