/*
 * Downloads version.ver from the resource root while reporting progress. It then parses the file
 * into the entity's remote version and flags whether that version is newer than the local one,
 * which is the flag Prelogin_LoadBar checks.
 */
using pure.assetdb;
using pure.net.http;
using pure.ticker;
using System.Collections;

namespace pure.sys
{
	class Prelogin_LoadVersion : PreloginTask
	{
		internal override IEnumerator Start()
		{
			var req = new Req_Bytes { url = RemoteAssetSite.ResourceRoot + "/version.ver", mode = LoadMode.Load };
			var site = RemoteAssetSite.GetStorage();
			req.storage = site;
			if (site != null)
			{
				site.SetName(RemoteAssetSite.ObjectName("version.ver"));
			}
			AssetDB.loader.Load<Req_Bytes>(req, true);
			while (!req.isDone)
			{
				var total = req.totalValue;
				if (total <= 0)
				{
					total = 100f;
				}
				progress = req.currentValue / total;
				yield return null;
			}
			isDone = true;
			if (req.error)
			{
				error = true;
				errmsg = "url " + req.url + " is Invalid";
				yield break;
			}
			var lv = entity.localVer;
			var rv = new VersionData();
			rv.Read(req.asset);
			entity.remoteVer = rv;
			// Only a strictly higher remote version counts, so equal versions leave remoteHigh
			// false.
			entity.remoteHigh = rv.version > lv.version;
		}
	}
}
