using System;

namespace pure.utils.task
{
    /// <summary>
    /// 线程池类型的枚举定义
    /// </summary>
    public enum ThreadPoolType
    {
        /// <summary>
        /// 基于队列的线程池，参考lua运行时的创建策略，创造指定数量的运行时实例，长生命周期
        /// </summary>
        Queue,

        /// <summary>
        /// 数组型线程池，每次处理到一定的任务或任务执行超时后
        /// 重建线程，这意味着每个线程至少要能处理完n个任务，短生命周期
        /// </summary>
        Array,
    }
}
