using UnityEngine;

namespace game.mono.isometric
{
    /// <summary>
    ///     渲染层网格修改器
    ///     很耗性能，非必要不要用
    ///     如果需要修改，尽量避免
    /// </summary>
    public interface IIsoLayerMeshModifier
    {
        /// <summary>
        /// 对渲染层中合图生成的Mesh进行修改
        /// </summary>
        Mesh ModifyMesh(Mesh mesh);

    }
}
