using pure.lua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动回调委托定义，缓动引擎通过该回调实现缓动逻辑，参数和返回值都表示时间
    /// </summary>
    /// <param name="time">参数表示从缓动开始到当前所经过的时间</param>
    /// <returns>返回值表示处于本次经过的时间应该处于的进度时间</returns>
    public delegate float TweenEasingCallback(float time);
}
