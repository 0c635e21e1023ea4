/*
 * Fetches the remote config JSON, or reuses NativeManager.configInfo when it is already set, and
 * exposes it as result.
 */
using System.Collections;
using pure;
using pure.assetdb;
using pure.native;
using pure.net.http;
using pure.ticker;
using pure.utils.json;

namespace game.entry.utils
{
    class Loader_RemoteConfig : GameTask
    {
        JsonNode _result;
        public JsonNode result => _result;

        private static Req_Json load_config(string url)
        {
            var postJson = new JsonObject { { "cmd", "get_config" } };

            var req = new Req_Json();
            // The timestamp query makes each request URL different, and the storage name is
            // derived from that full URL.
            req.url = $"{url}?{SystemTime.GetTimeStamp()}";
            req.method = HttpMethod.Post;
            req.mode = LoadMode.Direct;
            req.formType = FormType.JSON;
            req.form = postJson;
            req.storage = RemoteAssetSite.GetStorage();
            req.storage?.SetName(RemoteAssetSite.UriToFileName(req.url));
            req = AssetDB.loader.Load(req, true);
            return req;
        }

        internal override IEnumerator Start()
        {
            if (NativeManager.configInfo != null)
            {
                _result = NativeManager.configInfo;
                isDone = true;
                yield break;
            }

            var url = (string)NativeManager.sdkInfo["configURL"];
            var req = load_config(url);
            while (!req.isDone)
            {
                var total = req.totalValue;
                // An unknown or zero total is treated as 100, so the division stays defined.
                if (total <= 0) total = 100;
                progress = req.currentValue / total;
                yield return null;
            }

            // isDone is set before the error check, so it is true on failure as well as on
            // success.
            isDone = true;
            if (req.error)
            {
                error = true;
                errmsg = "load config fail";
                yield break;
            }

            // Storing the answer in NativeManager.configInfo makes later runs take the early
            // return.
            NativeManager.configInfo = req.asset;
            _result = req.asset;
        }
    }
}
