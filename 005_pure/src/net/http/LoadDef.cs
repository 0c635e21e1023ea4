/*
 * Load modes, thread policies and loader callbacks; Web, Direct and Raw all equal Load, and Normal
 * equals Pooling.
 */
using pure.utils.json;

namespace pure.net.http
{
    public enum LoadMode
    {
        Load,
        Read,
        Web = Load,
        Direct = Load,
        Raw = Load,
    }

    public enum LoadThreadPolicy
    {
        Pooling,
        NonePooling,
        Normal = Pooling,
    }

    public delegate IStorageServiceConfig ParseStorgeConfigCallback(JsonNode jo);

    public delegate void ProgressCallback(long increment, bool done);
}
