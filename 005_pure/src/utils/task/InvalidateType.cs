using System;

namespace pure.utils.task
{
    /// <summary>
    /// 失效类型的枚举定义
    /// </summary>
    [Flags]
    public enum InvalidateType
    {
        /// <summary>
        /// 无变化
        /// </summary>
        Nothing = 0,
        /// <summary>
        /// 样式变化
        /// </summary>
        Style = 1 << 0,
        /// <summary>
        /// 大小变化
        /// </summary>
        Size = 1 << 1,
        /// <summary>
        /// 数据变化
        /// </summary>
        Data = 1 << 2,
        /// <summary>
        /// 状态变化
        /// </summary>
        State = 1 << 3,
        /// <summary>
        /// 选择变化
        /// </summary>
        Select = 1 << 4,
        /// <summary>
        /// 文本样式变化
        /// </summary>
        TextStyle = 1 << 5,
        /// <summary>
        /// 滚动变化
        /// </summary>
        Scroll = 1 << 6,                    // 滚动位置
        /// <summary>
        /// 滚动预设变化
        /// </summary>
        ScrollPreset = 1 << 7,              // 滚动的预设内容
        /// <summary>
        /// 设置变化
        /// </summary>
        Setting = 1 << 8,
        /// <summary>
        /// 预制体变化
        /// </summary>
        Prefab = 1 << 9,
        /// <summary>
        /// 3D位置变化
        /// </summary>
        Position = 1 << 10,
        /// <summary>
        /// 3D旋转变化
        /// </summary>
        Rotate = 1 << 11,
        /// <summary>
        /// 3D缩放变化
        /// </summary>
        Scale = 1 << 12,
        /// <summary>
        /// renderer可见性变化
        /// </summary>
        Visible = 1 << 13,
        /// <summary>
        /// 透明度/不透明度变化
        /// </summary>
        Alpha = 1 << 14,
        /// <summary>
        /// 颜色变化
        /// </summary>
        Color = 1 << 15,
        /// <summary>
        /// 模型变化
        /// </summary>
        Mesh = 1 << 16,
        /// <summary>
        /// 材质变化
        /// </summary>
        Material = 1 << 17,
        
        /// <summary>
        /// 所有类型
        /// </summary>
        All = -1,
    }
}
