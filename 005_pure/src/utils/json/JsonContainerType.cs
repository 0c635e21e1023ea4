using System;

namespace pure.utils.json
{
    /// <summary>
    /// JSON容器类型的枚举定义
    /// </summary>
    public enum JsonContainerType
    {
        /// <summary>
        /// Array is 0, so an unset container type defaults to Array.
        /// </summary>
        Array,
        Object
    }
    
    /// <summary>
    /// JSON文本模式的枚举定义
    /// </summary>
    enum JsonTextMode
    {
        Compact,
        Indent
    }
}
