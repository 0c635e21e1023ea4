namespace Aliyun.OSS.Util
{
    /// <summary>
    /// The delegation to perform some action. 
    /// </summary>
    public delegate void OssAction();

    /// <summary>
    /// The delegation to take a argument and perform function, then return some value.
    /// </summary>
    /// <typeparam name="T">Parameter type.</typeparam>
    /// <typeparam name="TResult">Return type.</typeparam>
    /// <param name="arg">Function arguments.</param>
    /// <returns>Function return value.</returns>
    public delegate TResult OssFunc<in T, out TResult>(T arg);
}
