using UnityEngine;

namespace pure.utils.memory
{
    /// <summary>
    /// 包含预制体的接口定义
    /// </summary>
    public interface IPrefabSource
    {
        /// <summary>
        /// 预制体对象
        /// </summary>
        GameObject prefab { get; }
    }
}
