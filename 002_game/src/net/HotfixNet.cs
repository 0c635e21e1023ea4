/*
 * Installs this game's hooks into the shared asset loading code: a reader for storage
 * configuration and a factory that picks the bundle loader. Start has to run before those hooks
 * are needed.
 */
using pure;
using pure.assetdb;
using pure.net.http;
using pure.utils.fileTools;
using pure.utils.json;
using UnityEngine;

namespace game.net
{
    public static class HotfixNet
    {
        public static void Start()
        {
            RemoteAssetSite.storageConfigRetriever = read_storage_config;
            Req_AssetBundle.loaderRetriever = asset_bundle_loader;
        }

        private static IStorageServiceConfig read_storage_config(JsonNode n)
        {
            if (n.ContainsKey("oss"))
            {
                // Only an "oss" key yields a configuration; any other JSON gives null.
                return OssSetting.TryParse(n["oss"]);
            }

            return null;
        }

        static ILoadRunner asset_bundle_loader(Req_AssetBundle req)
        {
            // Read mode opens bundles from disk through BundleLoader; any other mode uses a web
            // request.
            if (req.mode == LoadMode.Read)
            {
                return new BundleLoader(req);
            }
            return new WWWAssetBundleLoader(req);
        }
    }
}
