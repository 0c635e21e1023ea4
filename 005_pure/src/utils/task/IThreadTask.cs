namespace pure.utils.task
{
    /// <summary>
    /// 为线程池设计的简单任务接口
    /// </summary>
    public interface IThreadTask
    {
        /// <summary>
        /// Returns nothing, so the task must store its own results.
        /// </summary>
        void Call();
    }
}
