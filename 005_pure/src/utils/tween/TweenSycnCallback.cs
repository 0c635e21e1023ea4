namespace pure.utils.tween
{
    /// <summary>
    /// 同步缓动回调委托定义，用于从对象获取初始值
    /// </summary>
    /// <typeparam name="T">缓动值的类型</typeparam>
    /// <returns>返回当前缓动的对象值</returns>
    public delegate T TweenSycnCallback<T>();
}
