/*
 * Byte-array request that takes the loader's raw data as its result and notifies listeners.
 */
namespace pure.net.http
{
    public class Req_Bytes : RequestHttp<byte[]>
    {
        public override void Complete(IRemoteMemoryLoader loader)
        {
            asset = loader.data;
            OnComplete();
        }
    }
}
