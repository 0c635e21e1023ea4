using Aliyun.OSS.Common.Communication;

namespace Aliyun.OSS.Common.Handlers
{
    /// <summary>
    /// Interface for handling the response from an Aliyun service.
    /// </summary>
    internal interface IResponseHandler
    {
        /// <summary>
        /// Checks and handle the service response.
        /// </summary>
        /// <param name="response">
        /// The service response to be handled.
        /// </param>
        void Handle(ServiceResponse response);
    }
}
