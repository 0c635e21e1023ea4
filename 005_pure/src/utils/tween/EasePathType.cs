using pure.lua;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动路径类型的枚举，目前支持直线路径和曲线路径缓动
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public enum EasePathType
    {
        ///<summary> 点到点直线路径运动，缓动过程中缓动对象直线运动直到终点</summary>
		LINE,
        ///<summary> 曲线缓动，缓动过程中平滑通过路径过程中所有节点</summary>
		CATMULLROM
    }
}
