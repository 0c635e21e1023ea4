namespace pure.utils.task.interfaces
{
    /// <summary>
    /// 进度条的接口定义
    /// </summary>
    public interface IProgressBar
    {
        /// <summary>
        /// 开始显示进度条，并标记一个单位为当前进度任务
        /// </summary>
        /// <param name="unit">作为进度显示依据的进度单位</param>
        void Start(IProgressable unit);

        /// <summary>
        /// 将一个单位添加到队列的末尾
        /// </summary>
        /// <param name="unit">要添加到队列的进度单位</param>
        void Add(IProgressable unit);

        /// <summary>
        /// 将一个单位从队列中移除，移除后默认将队列的第一个单位标记为当前任务
        /// </summary>
        /// <param name="unit">要移除的进度单位</param>
        void Remove(IProgressable unit);

        /// <summary>
        /// 显示进度条出现错误，并尝试移除出错的单位，如果单位是当前任务则将当前任务更换为队列的第一个单位
        /// </summary>
        /// <param name="unit">出现错误的进度单位</param>
        void Error(IProgressable unit);

        /// <summary>
        /// 显示进度条出现全局错误，这意味着整个进度条将被隐藏
        /// </summary>
        /// <param name="message">错误消息</param>
        void Error(string message);

        /// <summary>
        /// 更新进度条，默认根据进度状态更新进度条数值
        /// </summary>
        void Update();

        /// <summary>
        /// 进度条是否可见
        /// </summary>
        bool visible { get; set; }

        /// <summary>
        /// 设置当前进度条的阶段
        /// </summary>
        /// <param name="phase">阶段值</param>
        void SetPhase(int phase);

        /// <summary>
        /// 清除进度条
        /// </summary>
        void Clear();

        /// <summary>
        /// 直接摧毁进度条，之后本进度条对象无法复用
        /// </summary>
        void Dispose();
    }
}
