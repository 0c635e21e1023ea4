/*
 * Fetches an asset bundle through UnityWebRequest as a coroutine, exposing progress in bytes and
 * an error flag. On success it passes the finished web request to the request's Complete; on
 * failure it only logs and sets error, and fatal stays false.
 */
using System; // math..
using System.Collections;
using pure.net.http;
using pure.utils.debug;
using UnityEngine;
using UnityEngine.Networking;

namespace game.net
{
    class WWWAssetBundleLoader : ILoadRunner
    {
        private RequestWWW<AssetBundle> _req;
        internal WWWAssetBundleLoader(RequestWWW<AssetBundle> req)
        {
            _req = req;
            byteTotal = _req.fileSize;
        }
        public bool error { get; private set; }
        public bool fatal { get { return false; } }
        public IEnumerator Start()
        {
            // The using block disposes the web request after Complete has run with it, or after an
            // error.
            using (UnityWebRequest web = UnityWebRequestAssetBundle.GetAssetBundle(_req.url))
            {
                UnityWebRequestAsyncOperation r = web.SendWebRequest();
                while (!r.isDone)
                {
                    // Progress is clamped to 0..1 before scaling, so byteLoaded never exceeds
                    // fileSize; 0.25 on 4000 bytes gives 1000.
                    var p = Math.Max(0f, Math.Min(1f, r.progress));
                    byteLoaded = (long)(p * _req.fileSize);
                    yield return null;
                }
                if (web.result != UnityWebRequest.Result.Success)
                {
                    error = true;
                    GlobalLogger.Log($"wwww Error url ={_req.url}, message = {web.error}");
                    yield break;
                }
                error = false;
                _req.Complete(web);
            }
        }
        public long byteLoaded { get; private set; }
        public long byteTotal { get; }
        public void Dispose()
        {
        }
    }
}
