namespace Aliyun.OSS.Common.Communication
{
    /// <summary>
    /// Enum type of HTTP methods supported by Aliyun Service
    /// </summary>
    internal enum HttpMethod {
        /// <summary>
        /// GET Method
        /// </summary>
        Get, 

        /// <summary>
        /// DELETE Method
        /// </summary>
        Delete, 

        /// <summary>
        /// HEAD Method
        /// </summary>
        Head,

        /// <summary>
        /// POST Method
        /// </summary>
        Post,

        /// <summary>
        /// PUT Method
        /// </summary>
        Put,

        /// <summary>
        /// OPTIONS Method
        /// </summary>
        Options
    }
}
