using pure.lua;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动以某个终点参数开始或者以某个起点参数开始
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public enum TweenTargetMode
    {
        ///<summary> 从某终点开始缓动，对象初始值在第一次更新的时候获取</summary>
		From,
        ///<summary> 以终点结束缓动，需要用户设置对象的初始值</summary>
		To,
		Type1_From = From,
    }
}
