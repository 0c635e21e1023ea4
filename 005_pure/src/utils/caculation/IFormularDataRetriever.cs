namespace pure.utils.caculation
{
    /// <summary>
    /// 表达式数据检索器的接口定义，用于从数据源获取变量值
    /// </summary>
    public interface IFormularDataRetriever
    {
        /// <summary>
        /// 获取指定变量名的值
        /// </summary>
        /// <param name="name">变量名</param>
        /// <returns>变量对应的值</returns>
        object Get(object name);
    }
}
