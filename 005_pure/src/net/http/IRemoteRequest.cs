/*
 * Receives the finished memory loader when a remote request completes.
 */
namespace pure.net.http
{
    public interface IRemoteRequest
    {
        void Complete(IRemoteMemoryLoader loader);
    }
}
