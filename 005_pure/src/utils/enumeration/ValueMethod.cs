namespace pure.utils.enumeration
{
    /// <summary>
    /// 值的类型枚举定义
    /// </summary>
    public enum ValueMethod
    {
        /// <summary>
        /// 固定值
        /// </summary>
        Fix,
        /// <summary>
        /// 百分比值
        /// </summary>
        Percent
    }
}
