using pure.lua;

namespace pure.utils.input
{
    /// <summary>
    /// 鼠标按键的枚举定义
    /// </summary>
    [LuaNameSpace]
    public enum MouseKey
    {
        /// <summary>
        /// 左键
        /// </summary>
        Left,
        /// <summary>
        /// 右键
        /// </summary>
        Right,
        /// <summary>
        /// 中键
        /// </summary>
        Middle,
    }
}
