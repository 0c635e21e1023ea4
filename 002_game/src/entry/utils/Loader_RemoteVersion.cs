/*
 * Downloads version.ver from the resource root as bytes and reads it into result; progress and
 * completion follow the same pattern as the config loader.
 */
using System.Collections;
using pure;
using pure.assetdb;
using pure.native;
using pure.net.http;

namespace game.entry.utils
{
    class Loader_RemoteVersion : GameTask
    {
        internal VersionData result;

        internal override IEnumerator Start()
        {
            var req = new Req_Bytes();
            req.url = RemoteAssetSite.ResourceRoot + "/version.ver";
            req.mode = LoadMode.Direct;
            req.storage = RemoteAssetSite.GetStorage();
            req.storage?.SetName( RemoteAssetSite.ObjectName("version.ver") );
            // The request object itself is polled below; the return of Load is not used.
            AssetDB.loader.Load(req, true);

            while (!req.isDone)
            {
                var total = req.totalValue;
                if (total <= 0) total = 100;
                progress = req.currentValue / total;
                yield return null;
            }

            isDone = true;
            // On failure result is left unread, and the message names the URL.
            if (req.error)
            {
                error = true;
                errmsg = "url " + req.url + " is Invalid";
                yield break;
            }

            result.Read(req.asset);
        }
    }
}
