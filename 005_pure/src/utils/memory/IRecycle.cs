namespace pure.utils.memory
{
    /// <summary>
    /// 可回收的接口定义
    /// </summary>
    public interface IRecycle
    {
        /// <summary>
        /// 重置对象状态
        /// </summary>
        void Reset();
    }
}
