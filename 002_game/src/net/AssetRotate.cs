/*
 * Restores a persisted asset's file from its hash-suffixed cached copy under VerFile.cacheRoot.
 */
using System.IO;
using game.entry;
using pure.assetdb;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.task;

namespace game.net
{
    struct AssetRotate
    {
        private IFileAsset _assets;

        public AssetRotate(IFileAsset a)
        {
            _assets = a;
        }

        /// <summary>
        /// Copies &lt;cacheRoot&gt;/&lt;filePath&gt;.&lt;hashCode&gt; over
        /// &lt;cacheRoot&gt;/&lt;filePath&gt;, for example ui/a.bundle.h1 onto ui/a.bundle. If the
        /// cache file is missing, this is logged and the target is left as it is.
        /// </summary>
        public void Rotate()
        {
            // Only persisted (cached) assets are rotated.
            if (_assets.storge != AssetStorge.Persist)
                return;
            var file = VerFile.cacheRoot + "/" + _assets.filePath;
            var cache = string.Format("{0}.{1}", file, _assets.hashCode);

            if (File.Exists(cache))
            {
                File.Copy(cache, file, true);
            }
            else
            {
                GlobalLogger.Error(cache + " not exsit");
            }
        }
    }
}
