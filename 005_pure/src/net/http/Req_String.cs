/*
 * Text request that stores the loader's text as its result and notifies listeners.
 */
namespace pure.net.http
{
    using lua;

    public class Req_String : RequestHttp<string>
    {
        public override void Complete(IRemoteMemoryLoader loader)
        {
            asset = loader.text;
            OnComplete();
        }
    }
}
