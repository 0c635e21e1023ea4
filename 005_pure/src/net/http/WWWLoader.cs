/*
 * Performs a UnityWebRequest for a RequestWWW, building a GET, a form POST or a JSON POST from the
 * request's settings. It reports clamped progress each frame and hands the finished request to
 * Complete on success. Failures set error and are logged, and fatal is always false.
 */
namespace pure.net.http
{
    using System;
    using System.Collections;
    using utils.debug;
    using utils.json;
    using UnityEngine.Networking;
    using UnityEngine;

    internal class WWWLoader<T> : ILoadRunner where T : class
    {
        RequestWWW<T> _req;

        public bool error { get; private set; }
        public bool fatal => false;

        public long byteLoaded { get; private set; }
        public long byteTotal { get;  }

        internal WWWLoader(RequestWWW<T> req)
        {
            _req = req;
            this.byteTotal = _req.fileSize;
        }

        public IEnumerator Start()
        {
            using (var web = create_www())
            {
                var r = web.SendWebRequest();
                while(r.isDone == false)
                {
                    float a = Math.Max(0f, Math.Min(1.0f, r.progress));
                    byteLoaded =(long)(byteTotal * a);
                    yield return null;
                }
                // Progress is forced to the full size once the request ends, whether it succeeded
                // or not.
                byteLoaded = byteTotal;
                if (web.result != UnityWebRequest.Result.Success)
                {
                    error = true;
                    GlobalLogger.Error($"WWW Error: url ={_req.url}\r\nMessage: {web.error}");
                }
                else
                {
                    error = false;
                    // Complete is called inside the using block, before the web request is
                    // disposed.
                    _req.Complete(web);
                }
            }
        }

        UnityWebRequest create_www()
        {
            // Only Web mode is supported; any other mode throws before a request is created.
            if (_req.mode != LoadMode.Web)
            {
                throw new Exception($"{_req} {_req.url} not support load from file ");
            }
            // GET ignores the form; for POST, formType decides what type form must have.
            if (_req.method == HttpMethod.Get)
            {
                return UnityWebRequest.Get(_req.url);
            }
            var t = _req.formType;
            switch (t)
            {
                case FormType.WWW:
                    var form = _req.form as WWWForm;
                    // The WWW form type requires form to be a WWWForm, otherwise this throws.
                    if (form == null) throw new Exception($"{_req.url} require WWWForm , now is {_req.form}");
                    return UnityWebRequest.Post(_req.url, form);
                case FormType.Json:
                    var json = _req.form as JsonNode;
                    if (json == null) throw new Exception($"{_req.url} require JsonObject , now is {_req.form}");
                    // JSON is sent as its raw UTF-8 string form with a JSON content type.
                    string str = json.ToString();
                    var web = new UnityWebRequest(_req.url, UnityWebRequest.kHttpVerbPOST);
                    web.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(str));
                    web.downloadHandler = new DownloadHandlerBuffer();
                    web.SetRequestHeader("Content-Type", "application/json");
                    return web;
            }
            // Reached when formType matches neither case.
            throw new Exception($"{_req.url} has no right structure");
        }

        public void Dispose()
        {
        }
    }
}
