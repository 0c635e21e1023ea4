namespace pure.utils.tween
{
    /// <summary>
    /// 可由缓动更新的赋值对象接口定义
    /// </summary>
    public interface ITweenUpdatable
    {
        /// <summary>
        /// 更新赋值对象
        /// </summary>
        void Update();
    }
}
