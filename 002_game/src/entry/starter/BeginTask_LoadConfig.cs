using System.Collections;
using game.entry.utils;
using pure.net.http;

namespace game.entry.starter
{
    /// <summary>
    /// Loads the remote config, hands it to RemoteAssetSite and starts the records with its
    /// UploadRecord and RecordServerURL, as LoginAct_INit does. On failure the config is not parsed.
    /// </summary>
    internal class BeginTask_LoadConfig : GameTask
    {
        internal override IEnumerator Start()
        {
            var loader = new Loader_RemoteConfig();
            var e = loader.Start();
            while (e.MoveNext()) yield return null;

            if (loader.error)
            {
                error = true;
                errmsg = loader.errmsg;
                yield break;
            }

            RemoteAssetSite.ParseConfigInfo(loader.result);
            pure.record.RecordManager.Start((int)loader.result["UploadRecord"], (string)loader.result["RecordServerURL"]);
        }
    }
}
