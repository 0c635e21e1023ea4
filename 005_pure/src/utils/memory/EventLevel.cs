namespace pure.utils.memory
{
    /// <summary>
    /// 事件日志级别的枚举定义
    /// </summary>
    public enum EventLevel
    {
        /// <summary>
        /// 将事件写入事件日志，而不考虑级别
        /// </summary>
        LogAlways = 0,  
        
        /// <summary>
        /// 指示严重的失败；应用程序无法发挥作用，必须立即关闭
        /// </summary>
        Critical = 1,

        /// <summary>
        /// 指示存在错误；该应用程序可继续运行，但可能无法产生预期的结果
        /// </summary>
        Error = 2,

        /// <summary>
        /// 预示着潜在的问题或非关键性错误；应用程序可以继续运行，而无需任何重大影响
        /// </summary>
        Warning = 3,

        /// <summary>
        /// 指示应用程序助手操作成功的事件
        /// </summary>
        Informational = 4,

        /// <summary>
        /// 表示详细跟踪事件
        /// </summary>
        Verbose = 5,
    }
}
