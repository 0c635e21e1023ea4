using pure.lua;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动状态的枚举定义
    /// </summary>
    [LuaNameSpace]
    [LuaCallCSharp]
    [GCOptimize]
    public enum TweenState
    {
        ///<summary>已完成</summary>
		STOPPED = 0,
        ///<summary>已暂停</summary>
		PAUSED = 1,
        ///<summary>播放中</summary>
		PLAYING = 2,
        ///<summary>已开始</summary>
		STARTED = 3,
    };
}
