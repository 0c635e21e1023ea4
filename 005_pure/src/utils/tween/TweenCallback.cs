using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动完成时的回调设计
    /// </summary>
    /// <param name="sender">执行该缓动的实例</param>
    [CSharpCallLua]
    public delegate void TweenCallback(TweenCore sender);
}
