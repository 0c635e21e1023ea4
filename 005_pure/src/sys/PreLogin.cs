/*
 * Defines the steps that GamePrelogin runs in sequence. Each task is a coroutine started after
 * entity is set. While it runs, progress drives the bar; when it ends, error and errmsg decide
 * whether the sequence halts. Prelogin_LoadAssetDB downloads and decodes the remote asset database
 * into entity.remoteDB. Prelogin_LoadAssembly then reads that database and downloads every hotfix
 * assembly that is newer than its cached record.
 */
using System.Collections;
using System.Collections.Generic;
using pure.assetdb;
using pure.database.config;
using pure.net.http;
using pure.utils.debug;
using pure.utils.json;
using UnityEngine;

namespace pure.sys
{
    abstract class PreloginTask
    {
        /// <summary>
        /// Set by GamePrelogin before Start is called.
        /// </summary>
        internal GamePrelogin entity;
        private bool _done;

        internal abstract IEnumerator Start();

        protected internal float progress { get; protected set; }

        protected bool isDone
        {
            set { _done = value; }
        }

        protected internal bool error { get; protected set; }
        protected internal string errmsg { get; protected set; }
    }

    class Prelogin_LoadAssembly : PreloginTask
    {
        int _total;
        int _done;
        int _cnt_err;
        internal override IEnumerator Start()
        {
            // Depends on Prelogin_LoadAssetDB having filled remoteDB earlier in the same run.
            AssetSheet item = entity.remoteDB.Sheet(AssetType.Hotfix);
            Dictionary<string, AssemblyCache> caches = entity.caches;
            var total = new List<Asset_Hotfix>();

            foreach (Asset_Hotfix hotfix in item.ToArray<Asset_Hotfix>())
            {
                AssemblyCache cache;

                if (caches.TryGetValue(hotfix.id, out cache))
                {
                    // A cached record at the same or a higher version skips the file. For example,
                    // cached 3 with remote 3 is skipped, while remote 4 is downloaded.
                    if(cache.version >= hotfix.version)
                    {
                        continue;
                    }
                }

                total.Add(hotfix);
                // The record is replaced before the download starts, so write_record later saves
                // the new version and hash.
                cache = new AssemblyCache  {id = hotfix.id, hash = hotfix.hashCode, version = hotfix.version, fileSize = hotfix.fileSize};
                if (!caches.ContainsKey(cache.id))
                {
                    caches.Add(cache.id, cache);
                }
                else
                {
                    caches[cache.id] = cache;
                }
            }

            // With nothing to download, the coroutine ends at once with progress 0.
            if (total.Count > 0)
            {
                _total = total.Count;
                foreach (Asset_Hotfix ff in total)
                {
                    ff.storge = AssetStorge.Persist;
                    load_asset(ff);
                }

                // All downloads run together and this loop only polls the completion count; for
                // example, 3 of 4 done gives progress 0.75.
                while (_done < _total)
                {
                    progress = (float) _done/_total;
                    yield return null;
                }

                isDone = true;

                // error is set from the download callbacks; the message sums up the counts once
                // every file has finished.
                if (error)
                {
                    errmsg = string.Format("load status , done {0}, error:{1}, total:{2}", _done, _cnt_err, _total);
                }
            }
        }

        void load_asset(IFileAsset a)
        {
            // The file is saved under the cache root at the asset's path and fetched from the same
            // path under the remote resource root.
            Req_File req = new Req_File(sys.GamePrelogin.cacheRoot + "/" + a.filePath, true, a.hashCode)
                               {
                                   url = RemoteAssetSite.ResourceRoot + "/" + a.filePath,
                                   fileSize = a.fileSize,
                                   version=(int) a.version
                               };

            IRemoteFileLoader loader;
            // Uses the storage service's loader when one is configured; otherwise it falls back to
            // a plain HTTP loader.
            if ((req.storage = RemoteAssetSite.GetStorage()) != null)
            {
                loader = req.storage.SetVersion(a.version).SetName(RemoteAssetSite.ObjectName(a.filePath)).GetFileLoader(req);
            }
            else
            {
                loader = new FileLoader_Http().Set(req);
            }

            
            loader.SetThreadPolicy(LoadThreadPolicy.NonePooling);
            loader.RetryCount(3);
            loader.SetProgress
                (
                 (size, done) =>
                     {
                         // Only the final callback of each file is counted.
                         if (!done)
                         {
                             return;
                         }

                         if (loader.errno != 0)
                         {
                             error = true;
                             // Interlocked keeps concurrent completions from losing increments.
                             System.Threading.Interlocked.Increment(ref _cnt_err);
                             GlobalLogger.Error(a.filePath + " load fail");
                         }
                         else
                         {
                             a.storge = AssetStorge.Persist;
                         }

                         // Counted last, so the coroutine that polls _done sees this file's error.
                         System.Threading.Interlocked.Increment(ref _done);
                     }
                );
            loader.Load();
        }
    }

    class Prelogin_LoadAssetDB : PreloginTask
    {
        public AssetDB remote;

        internal override IEnumerator Start()
        {
            Req_Bytes req = new Req_Bytes()
                                {
                                    url = RemoteAssetSite.ResourceRoot + "/bundle.ver",
                                    mode = LoadMode.Load,
                                    fileSize = 1000
                                };

            // When a storage service is configured, the request is pointed at the bundle.ver
            // object at the remote version.
            if ((req.storage = RemoteAssetSite.GetStorage()) != null)
            {
                req.storage.SetVersion(entity.remoteVer.version).SetName(RemoteAssetSite.ObjectName("bundle.ver"));
            }

            req = AssetDB.loader.Load(req, true);
            while (!req.isDone)
            {
                // A total of zero or less is replaced by 100 as the divisor; for example, 50 units
                // done then reads as 0.5.
                float _ = req.totalValue;
                if (_ <= 0)
                {
                    _ = 100;
                }

                progress = req.currentValue/_;
                yield return null;
            }

            isDone = true;
            if (req.error)
            {
                errmsg = "remote bundle.ver download error";
                error = true;
                yield break;
            }

            // The decoded database becomes entity.remoteDB for the assembly task that follows.
            remote = new AssetDB();
            new AssetDecoder(remote).Decode(req.asset);
            entity.remoteDB = remote;
        }
    }
}
