namespace Aliyun.OSS.Common.Authentication
{
    /// <summary>
    /// The credentials used to access Aliyun Service.
    /// </summary>
    /// <remarks>
    /// An ICredentials instance contains all sensitive information to request
    /// Aliyun Service, for example the AccessKey. You usually need token
    /// to communicate with Aliyun Service.
    /// </remarks>
    public interface ICredentials
    {
        /// <summary>
        /// The AccessKeyId.
        /// </summary>
        string AccessKeyId { get; }

        /// <summary>
        /// The Access Key Secret.
        /// </summary>
        string AccessKeySecret { get; }

        /// <summary>
        /// Returns the temporary token, used for STS authentication.
        /// </summary>
        string SecurityToken { get; }

        /// <summary>
        /// True means need to use token to request a service endpoint.
        /// </summary>
        bool UseToken { get; }
    }
}
