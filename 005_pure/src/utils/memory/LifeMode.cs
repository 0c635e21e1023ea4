using UnityEngine;

namespace pure.utils.memory
{
    /// <summary>
    /// 生命周期模式的枚举定义
    /// </summary>
    public enum LifeMode
    {
        /// <summary>
        /// 长生命周期
        /// </summary>
        LongLife,
        /// <summary>
        /// 场景生命周期
        /// </summary>
        SceneLife,
    }
}
