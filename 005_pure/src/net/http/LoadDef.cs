using pure.utils.json;

namespace pure.net.http
{
    public enum LoadMode
    {
        Load,
        Read
    }

    public enum LoadThreadPolicy
    {
        Pooling,
        NonePooling
    }

    public delegate IStorageServiceConfig ParseStorgeConfigCallback(JsonNode jo);

    /// <summary>
    /// increment is the bytes received since the last call, not a running total.
    /// </summary>
    public delegate void ProgressCallback(long increment, bool done);
}
