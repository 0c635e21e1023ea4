namespace pure.utils.events.simple
{
    /// <summary>
    /// 事件调用器基本接口
    /// </summary>
    public interface IEventInvoker
    {
        /// <summary>
        /// 移除本事件上挂载的所有监听函数
        /// </summary>
        void RemoveAllListeners();
    }
}
