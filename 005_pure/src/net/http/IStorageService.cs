/*
 * A storage service hands out memory loaders, remote files and file loaders for requests; SetName
 * and SetVersion each return a service, so calls can be chained.
 */
using pure.utils.json;
using pure.utils.mathTools;

namespace pure.net.http
{
    public interface IStorageService
    {
        IRemoteMemoryLoader GetLoader(Request req);

        IRemoteFile GetFile(Req_File req);

        IRemoteFile GetAsset(Req_AssetFile req);

        IRemoteFileLoader GetFileLoader(Req_File req);

        IStorageService SetName(string file);

        IStorageService SetVersion(long v);

        string GetUniqueId();
    }

    public interface IStorageServiceConfig
    {
        IStorageService GetService();
    }
}
