/*
 * Kinds of JSON value; zero names no member, and Custom is 255, apart from 1 to 7.
 */
using System;

namespace pure.utils.json
{
    /// <summary>
    /// JSON值类型的枚举定义
    /// </summary>
    public enum JsonValueType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
        Custom = 0xFF
    }
}
