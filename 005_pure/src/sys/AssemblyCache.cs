/*
 * Holds the record of one hotfix assembly and converts it to and from a JSON object in the
 * assembly record file. The hash is stored as text and parsed back with HashCode.Parse, so
 * FromJson and ToJson must agree on the same four keys.
 */
using pure.utils.json;
using pure.utils.mathTools;

namespace pure.sys
{
    class AssemblyCache
    {
        internal string id;
        internal long version;
        internal HashCode hash;
        internal long fileSize;

        internal void FromJson(JsonNode jo)
        {
            id = (string) jo["id"];
            var str = (string) jo["hash"];
            hash = HashCode.Parse(str);
            version = (long) jo["version"];
            fileSize = (long) jo["fileSize"];
        }

        internal JsonNode ToJson()
        {
            return new JsonObject
                       {
                           {"id", id},
                           {"hash", hash.ToString()},
                           {"version", version},
                           {"fileSize", fileSize}
                       };
        }
    }
}
