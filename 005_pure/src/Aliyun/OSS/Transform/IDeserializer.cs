namespace Aliyun.OSS.Transform
{
    /// <summary>
    /// The interface for deserialization.
    /// </summary>
    /// <typeparam name="TInput">Input stream from Aliyun</typeparam>
    /// <typeparam name="TOutput">Deserialized output</typeparam>
    internal interface IDeserializer<in TInput, out TOutput>
    {
        /// <summary>
        /// Deserialize from the input stream to output.
        /// </summary>
        /// <param name="xmlStream">Input stream from Aliyun.</param>
        /// <returns>Deserialized output.</returns>
        TOutput Deserialize(TInput xmlStream);
    }
}
