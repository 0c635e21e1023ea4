namespace game.mono.fow.core
{
    /// <summary>
    /// Grid of whether a cell can be passed, indexed as [i, j].
    /// </summary>
    public interface IFowMapData
    {
        /// <summary>
        /// 预生成模式
        /// </summary>
        bool isPregeneration { get; }

        /// <summary>
        /// Generate map data.
        /// </summary>
        void GenerateMapData(float beginx,float beginy,float deltax,float deltay,float heightRange);

        /// <summary>
        /// 取出是否可以通过
        /// </summary>
        /// <param name="i">The index.</param>
        /// <param name="j">J.</param>
        bool this[int i, int j] { get; }
    }
}
