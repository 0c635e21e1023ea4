/*
 * Makes sure the bundle.ver file for ctx.vdata's version is in the cache folder. When it is
 * missing, it is downloaded from RemoteAssetSite and written to disk for the asset check that
 * follows.
 */
using System.Collections;
using game.central;
using pure.assetdb;
using pure.net.http;

namespace game.entry
{
    class GameRot_LoadDB:GameRotateTask
    {
        internal override IEnumerator Start()
        {
            var ver_dir = VerFile.GetName(ctx.vdata);
            var path_relative = ver_dir + "/bundle.ver";
            var path_full = VerFile.cacheRoot + "/" + path_relative;
            // An existing local copy ends the task with no download and no error.
            if (System.IO.File.Exists(path_full)) //本地已经有
            {
                yield break;
            }

            var req = new Req_Bytes
            {
                url      = RemoteAssetSite.ResourceRoot + "/" + path_relative,
                mode = LoadMode.Direct,
                fileSize = 1000,
            };

            if ((req.storage = RemoteAssetSite.GetStorage()) != null)
            {
                req.storage.SetVersion(ctx.vdata.version).SetName(
                    RemoteAssetSite.ObjectName(path_relative));
            }

            req = AssetDB.loader.Load(req, true);
            while (!req.isDone)
            {
                var total = req.totalValue;
                // A zero or negative total is replaced by 100, so the progress division never uses
                // it as divisor.
                if (total <= 0)
                {
                    total = 100;
                }

                progress = req.currentValue / total;
                yield return null;
            }

            if (req.error)
            {
                error  = true;
                errmsg = string.Format("load bundle {0} fail", ctx.vdata);
                yield break;
            }
			
            // Saving the bytes means a later run finds the file and returns early above.
            game.entry.compatible.CompatibleTools.WriteBuffer(path_full, req.asset);
        }
    }
}
