using pure.lua;

namespace pure.utils.tween
{
    /// <summary>
    /// 赋值回调委托定义，当赋值对象是对象的自定义属性或不支持的类型时通过该委托进行赋值，
    /// 回调参数表示当前进度的值
    /// </summary>
    /// <typeparam name="T">值的类型</typeparam>
    /// <param name="currentValue">当前进度的值</param>
    public delegate void TweenAssignmentCallback<T>(T currentValue);
}
