/*
 * Suspend-type native request that sends requestStart with its guid; the reply becomes
 * NativeManager.sdkInfo and is parsed by RemoteAssetSite.
 */
using pure.native;
using pure.net.http;
using pure.utils.debug;
using pure.utils.json;

namespace game.native
{
    public class NativeForm_Start : NativeForm
    {
        public override NativeFormType formType
        {
            get { return NativeFormType.Suspend; }
        }
        public override string method
        {
            get { return "requestStart"; }
        }

        public override void Send()
        {
            JsonNode req = new JsonObject();
            req.Add("method", method);
            req.Add("guid", guid);
            NativeManager.CallOrSimulate(req);
        }

        /// <summary>
        /// Both handlers run before isDone is set, so the SDK info is already in place when the
        /// form completes.
        /// </summary>
        public override void OnReply(JsonNode o)
        {
            NativeManager.sdkInfo = o;
            RemoteAssetSite.ParseSkdInfo(o);

            isDone = true;
        }
    }
}
