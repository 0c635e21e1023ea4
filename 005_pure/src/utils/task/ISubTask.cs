namespace pure.utils.task
{
    /// <summary>
    /// 子任务接口定义，定义了子任务的基本生命周期方法
    /// </summary>
    /// <typeparam name="T">父任务上下文的类型</typeparam>
    public interface ISubTask<T>
    {
        /// <summary>
        /// 进入子任务时调用
        /// </summary>
        /// <param name="ctx">父任务的上下文引用</param>
        void Enter(ref T ctx);

        /// <summary>
        /// 执行子任务的主逻辑
        /// </summary>
        /// <param name="ctx">父任务的上下文引用</param>
        /// <returns>true表示子任务完成，false表示任务尚未完成需要继续执行</returns>
        bool MoveNext(ref T ctx);
    }
}
