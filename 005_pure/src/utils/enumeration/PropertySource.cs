namespace pure.utils.enumeration
{
    /// <summary>
    /// 数据来源的枚举
    /// </summary>
    public enum PropertySource
    {
        /// <summary>
        /// 外部
        /// </summary>
        Host,
        /// <summary>
        /// 自身
        /// </summary>
        Self,
        /// <summary>
        /// 目标
        /// </summary>
        Target,
    }
}
