namespace pure.utils.tween
{
    /// <summary>
    /// 简单缓动基类的接口定义
    /// </summary>
    public interface IPoolableTween
    {
        /// <summary>
        /// 释放缓动对象
        /// </summary>
        void Release();
    }
}
