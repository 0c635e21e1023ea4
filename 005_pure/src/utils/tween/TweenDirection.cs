using pure.lua;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动的方向的枚举定义，缓动正向或者反向播放
    /// </summary>
    [LuaNameSpace]
    [LuaCallCSharp]
    public enum TweenDirection
    {
        ///<summary>正向播放</summary>
		FORWARD,
        ///<summary>反向播放</summary>
		REVERSE
    }
}
