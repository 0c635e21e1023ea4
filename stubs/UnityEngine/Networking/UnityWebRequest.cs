// Unity stand-in: UnityWebRequest over .NET's HttpClient (GET, POST of a string, a form or raw
// bytes with set headers, asset bundle downloads). The request runs in the background; its operation is done on the first frame
// after the answer came.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient s_Client = new HttpClient();

        readonly HttpContent m_Content;
        Task m_Task;
        internal byte[] m_Data;

        public UnityWebRequest(string url, string method) : this(url, method, null) { }
        internal UnityWebRequest(string url, string method, HttpContent content)
        {
            this.url = url;
            this.method = method;
            m_Content = content;
        }

        public string url { get; set; }
        public string method { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isHttpError => result == Result.ProtocolError;
        public bool isNetworkError => result == Result.ConnectionError;
        internal bool m_AssetBundle;
        readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public void SetRequestHeader(string name, string value) => m_Headers.Add(new KeyValuePair<string, string>(name, value));

        /// <summary>
        /// Unity's Get attaches a DownloadHandlerBuffer, but here downloadHandler stays null; the
        /// response body is kept only in m_Data.
        /// </summary>
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        // a string is sent form-encoded, as the engine does
        public static UnityWebRequest Post(string uri, string postData)
            => new UnityWebRequest(uri, "POST", new StringContent(postData ?? "", Encoding.UTF8, "application/x-www-form-urlencoded"));

        public static UnityWebRequest Post(string uri, WWWForm formData)
            => new UnityWebRequest(uri, "POST", new ByteArrayContent(formData.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } });

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            m_Task = Run();
            PlayerLoopStandIn.Poll(() =>
            {
                if (!m_Task.IsCompleted) return false;
                isDone = true;
                op.Complete();
                return true;
            });
            return op;
        }

        async Task Run()
        {
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method), url) { Content = m_Content ?? (uploadHandler != null ? new ByteArrayContent(uploadHandler.data) : null) })
                {
                    foreach (KeyValuePair<string, string> h in m_Headers)
                        if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage resp = await s_Client.SendAsync(msg).ConfigureAwait(false))
                    {
                        responseCode = (long)resp.StatusCode;
                        m_Data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (resp.IsSuccessStatusCode) result = Result.Success;
                        else
                        {
                            result = Result.ProtocolError;
                            error = $"HTTP/1.1 {responseCode} {resp.ReasonPhrase}";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        /// <summary>
        /// Unity's Dispose also aborts the request and disposes its upload and download handlers;
        /// this stub only disposes the content built by Post, and a request still running is left
        /// to finish.
        /// </summary>
        public void Dispose() => m_Content?.Dispose();
    }

    public class UploadHandler
    {
        internal byte[] data;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    /// <summary>
    /// Unity's DownloadHandler exposes the received data and text; this stub's class is empty, so
    /// callers have no response body through it.
    /// </summary>
    public class DownloadHandler
    {
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET") { m_AssetBundle = true };
    }

    public sealed class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www)
            => www.m_AssetBundle && www.result == UnityWebRequest.Result.Success ? AssetBundle.FromDownload(www.url) : null;
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
