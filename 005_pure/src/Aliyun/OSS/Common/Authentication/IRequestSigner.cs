using Aliyun.OSS.Common.Communication;

namespace Aliyun.OSS.Common.Authentication
{
    /// <summary>
    /// The request signer.
    /// </summary>
    internal interface IRequestSigner
    {
        /// <summary>
        /// Signs the specified request with a signature.
        /// </summary>
        /// <param name="request">The request to sign.</param>
        /// <param name="credentials">The credentials to sign with.</param>
        void Sign(ServiceRequest request, ICredentials credentials);
    }
}
