using System.ComponentModel;

namespace pure.utils.enumeration
{
    /// <summary>
    /// 数据对比类型枚举定义
    /// </summary>
    public enum ValueCompareType
    {
        /// <summary>
        /// 小于
        /// </summary>
        [Description("<")]
        Less = 0,

        /// <summary>
        /// 小于等于
        /// </summary>
        [Description("<=")]
        LessEqual = 1,

        /// <summary>
        /// 等于
        /// </summary>
        [Description("==")]
        Equal = 2,

        /// <summary>
        /// 大于等于
        /// </summary>
        [Description(">=")]
        GreatEqual = 3,

        /// <summary>
        /// 大于
        /// </summary>
        [Description(">")]
        Great = 4,

        /// <summary>
        /// 不等于
        /// </summary>
        [Description("!=")]
        NotEqual = 5,
    }
}
