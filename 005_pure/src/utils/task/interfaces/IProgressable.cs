namespace pure.utils.task.interfaces
{
    /// <summary>
    /// 进度条可以显示的进度类型接口定义
    /// </summary>
    public interface IProgressable
    {
        /// <summary>
        /// 进度的描述信息
        /// </summary>
        string description { get; }
        
        /// <summary>
        /// 进度的当前值
        /// </summary>
        float currentValue { get; }
        
        /// <summary>
        /// 进度的总值，进度条的bar值推荐使用 当前值/总值
        /// </summary>
        float totalValue { get; }

        /// <summary>
        /// 进度条归属的进度条组
        /// </summary>
        IProgressBar progressBar { get; set; }
    }
}
