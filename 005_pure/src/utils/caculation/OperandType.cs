namespace pure.utils.caculation
{
    /// <summary>
    ///  运算数枚举类
    /// </summary>
    enum OperandType
    {
        /// <summary>
        /// 数字
        /// </summary>
        NUMBER,
        /// <summary>
        /// 布尔型
        /// </summary>
        BOOLEAN,
        FIGURE = NUMBER,
    }
}
