// Stand-in for the Aliyun OSS SDK's communication types (ServiceRequest, ServiceResponse,
// ExecutionContext) that the SDK's interfaces in 005_pure/src/Aliyun name, and the client that
// sends a request over HTTP.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace Aliyun.OSS.Common.Communication
{
    /// <summary>A GET of one object; an IP or localhost endpoint is addressed by path
    /// (host/bucket/key), any other by a bucket subdomain (bucket.host/key).</summary>
    public class ServiceRequest
    {
        public string bucket { get; }
        public string key { get; }
        public Uri uri { get; }
        public HttpRequestMessage message { get; }

        public ServiceRequest(Uri endpoint, string bucket, string key)
        {
            this.bucket = bucket;
            this.key = key;
            var path = string.Join("/", Array.ConvertAll(key.Split('/'), Uri.EscapeDataString));
            var byPath = endpoint.HostNameType != UriHostNameType.Dns || endpoint.IsLoopback;
            var host = byPath ? endpoint.Authority : bucket + "." + endpoint.Authority;
            uri = new Uri($"{endpoint.Scheme}://{host}/{(byPath ? bucket + "/" : "")}{path}");
            message = new HttpRequestMessage(HttpMethod.Get, uri);
        }
    }

    public class ServiceResponse
    {
        public HttpStatusCode StatusCode { get; }
        public Stream Content { get; }

        public ServiceResponse(HttpStatusCode status, Stream content)
        {
            StatusCode = status;
            Content = content;
        }
    }

    /// <summary>The credentials a request is signed with.</summary>
    public class ExecutionContext
    {
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;

        public ExecutionContext(string accessKeyId, string accessKeySecret)
        {
            _accessKeyId = accessKeyId;
            _accessKeySecret = accessKeySecret;
        }

        /// <summary>Date and "OSS id:base64(hmac-sha1(secret, GET\n\n\ndate\n/bucket/key))"; an
        /// empty key id leaves the request anonymous.</summary>
        public void Sign(ServiceRequest request)
        {
            var date = DateTime.UtcNow.ToString("r", CultureInfo.InvariantCulture);
            request.message.Headers.TryAddWithoutValidation("Date", date);
            if (string.IsNullOrEmpty(_accessKeyId))
                return;
            var text = $"GET\n\n\n{date}\n/{request.bucket}/{request.key}";
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(_accessKeySecret ?? "")))
            {
                var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
                request.message.Headers.TryAddWithoutValidation("Authorization", $"OSS {_accessKeyId}:{signature}");
            }
        }
    }

    internal static class ServiceClient
    {
        private static readonly HttpClient s_http = new HttpClient();

        internal static ServiceResponse Send(ServiceRequest request, ExecutionContext context)
        {
            context.Sign(request);
            var response = s_http.Send(request.message, HttpCompletionOption.ResponseHeadersRead);
            return new ServiceResponse(response.StatusCode, response.Content.ReadAsStream());
        }
    }
}
