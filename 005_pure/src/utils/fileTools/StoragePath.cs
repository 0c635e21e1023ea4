namespace pure.utils.fileTools
{
    /// <summary>
    /// 存储路径的枚举定义
    /// </summary>
    public enum StoragePath
    {
        /// <summary>
        /// 持久化数据路径
        /// </summary>
        Persist,
        /// <summary>
        /// StreamingAssets路径
        /// </summary>
        Stream,
        Persistent = Persist,
        Cache = Persist,
        Resource = Stream,
    }
}
