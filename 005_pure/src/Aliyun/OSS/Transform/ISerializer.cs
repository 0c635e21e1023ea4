namespace Aliyun.OSS.Transform
{
    /// <summary>
    /// The interface for serialization.
    /// </summary>
    /// <typeparam name="TInput">Input serialized object.</typeparam>
    /// <typeparam name="TOutput">Output object type.</typeparam>
    internal interface ISerializer<in TInput, out TOutput>
    {
        /// <summary>
        /// Serialize from the input to output.
        /// </summary>
        /// <param name="input">Input serialized object.</param>
        /// <returns>Serialized output.</returns>
        TOutput Serialize(TInput input);
    }
}
