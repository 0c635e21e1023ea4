// Stand-in for the Aliyun OSS SDK's OssClient and OssObject: GetObject fetches an object over
// OSS's REST API (an HTTP GET signed with the access key, OSS signature version 1).
using System;
using System.IO;
using System.Net;
using Aliyun.OSS.Common.Communication;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly Uri _endpoint;
        private readonly ExecutionContext _context;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            if (!endpoint.Contains("://"))
                endpoint = "http://" + endpoint;
            _endpoint = new Uri(endpoint);
            _context = new ExecutionContext(accessKeyId, accessKeySecret);
        }

        public OssObject GetObject(string bucketName, string key)
        {
            var request = new ServiceRequest(_endpoint, bucketName, key);
            var response = ServiceClient.Send(request, _context);
            if ((int) response.StatusCode / 100 != 2)
            {
                string body;
                using (var reader = new StreamReader(response.Content))
                    body = reader.ReadToEnd();
                throw new WebException($"oss GET {request.uri}: {(int) response.StatusCode} {body}");
            }

            return new OssObject(response.Content);
        }
    }

    public class OssObject
    {
        public Stream Content { get; }

        internal OssObject(Stream content)
        {
            Content = content;
        }
    }
}
