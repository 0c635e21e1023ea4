namespace Aliyun.OSS.Common.Communication
{
    using System;

    /// <summary>
    /// The service client for synchronously sending a request to Aliyun Service
    /// and then getting back a response.
    /// </summary>
    internal interface IServiceClient
    {
        /// <summary>
        /// Sends a request and returns the response.
        /// </summary>
        /// <param name="request">The request to send.</param>
        /// <param name="context">The execution context.</param>
        /// <returns>The response to the specified request.</returns>
        ServiceResponse Send(ServiceRequest request, ExecutionContext context);

        /// <summary>
        /// BeginSend is an async method for sending a request and returning the response.
        /// </summary>
        /// <param name="request">The request to send.</param>
        /// <param name="context">The execution context..</param>
        /// <param name="callback">The optional AsyncCallback delegate.</param>
        /// <param name="state">The object state.</param>
        /// <returns>
        /// An IAsyncResult object that references the asynchronous request for a response.
        /// </returns>
        IAsyncResult BeginSend(ServiceRequest request, ExecutionContext context, AsyncCallback callback, object state);

        /// <summary>
        /// EndSend is an async method for sending a request and returning the response.
        /// </summary>
        /// <param name="asyncResult">
        /// The IAsyncResult result returned from the corresponding BeginSend call.
        /// </param>
        /// <returns>
        /// Returns the response from an Aliyun Service.
        /// </returns>
        ServiceResponse EndSend(IAsyncResult asyncResult);
    }
}
