using System;
using pure.lua;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动参数的枚举定义
    /// </summary>
    [GCOptimize]
    [LuaCallCSharp]
    [LuaNameSpace]
    [Flags]
    public enum TweenParamater
    {
        /// <summary> X值</summary>
        X = 0x1,
        /// <summary> Y值</summary>
        Y = 0x2,
        /// <summary> Z值</summary>
        Z = 0x4,
        /// <summary> X缩放</summary>
        ScaleX = 0x8,
        /// <summary> Y缩放</summary>
        ScaleY = 0x10,
        /// <summary> Z缩放</summary>
        ScaleZ = 0x20,
        /// <summary> X旋转</summary>
        RotateX = 0x40,
        /// <summary> Y旋转</summary>
        RotateY = 0x80,
        /// <summary> Z旋转</summary>
        RotateZ = 0x100,
        /// <summary> 透明度</summary>
        Alpha = 0x200,
    };
}
