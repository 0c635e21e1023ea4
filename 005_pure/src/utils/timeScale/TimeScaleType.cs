using System;

namespace pure.utils.timeScale
{
    /// <summary>
    /// 时间标尺类型枚举定义
    /// </summary>
    [Flags]
    public enum TimeScaleType
    {
        /// <summary>
        /// 动作时间标尺
        /// </summary>
        Animation=1,
        /// <summary>
        /// 飞行子弹时间标尺
        /// </summary>
        BulletFly=2,
    }
}
