/*
 * Fetches the remote config with a JSON get_config request to the SDK's configURL, reporting
 * progress while it loads. It then passes the result to RemoteAssetSite, or sets error and errmsg
 * if the load fails.
 */
using pure.assetdb;
using pure.net.http;
using pure.ticker;
using pure.utils.json;
using System.Collections;

namespace pure.sys
{
	class Prelogin_LoadConfig : PreloginTask
	{
		static Req_Json load_config(string url)
		{
			var form = new JsonObject()
			{
				["cmd"] = (JsonNode)"get_config",
			};
			// The current timestamp is added as the query string, so each request URL differs.
			var req
				= new Req_Json()
				{
					url = string.Format("{0}?{1}", url, SystemTime.GetTimeStamp()),
					method = HttpMethod.Get,
					mode = LoadMode.Load,
					formType = FormType.Json,
					form = form
				};
			var site = RemoteAssetSite.GetStorage();
			req.storage = site;
			if (site != null)
			{
				site.SetName(RemoteAssetSite.UriToFileName(req.url));
			}
			req = AssetDB.loader.Load<Req_Json>(req, true);
			return req;
		}
		internal override IEnumerator Start()
		{
			var url = (string)entity.sdkInfo["configURL"];
			var req = load_config(url);
			while (!req.isDone)
			{
				var total = req.totalValue;
				// With no known total, progress is measured against 100, so a currentValue of 40
				// gives 0.4.
				if (total <= 0)
				{
					total = 100f;
				}
				progress = req.currentValue / total;
				yield return null;
			}
			// Set before the error check, so a failed task still reports done.
			isDone = true;
			if (req.error)
			{
				error = true;
				errmsg = "load config fail";
				yield break;
			}
			RemoteAssetSite.ParseConfigInfo(req.asset);
		}
	}
}
