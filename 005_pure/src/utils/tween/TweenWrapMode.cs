using pure.lua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动模式的枚举定义
    /// </summary>
    [LuaNameSpace]
    public enum TweenWrapMode
    {
        /// <summary>
        /// 播放一次
        /// </summary>
        None,
        /// <summary>
        /// 单向循环播放
        /// </summary>
		Loop,
        /// <summary>
        /// 正逆循环播放
        /// </summary>
		PingPong,
    }
}
