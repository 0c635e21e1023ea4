/*
 * Storage configuration parsed from JSON; GetService wraps it in a new OssService on each call.
 */
using pure.net.http;
using pure.utils.debug;
using pure.utils.json;
using game.native;

namespace game.net
{
    public class OssSetting : IStorageServiceConfig
    {
        public string endpoint;
        public string bucketName;
        public string accessKeyId;
        public string accessKeySecret;
        public int byUrl;

        /// <summary>
        /// Returns null for null input. When byUrl is 0, accessKeyId, accessKeySecret, bucketName
        /// and endpoint must all be non-empty. They are checked in that order, and the first
        /// missing one is logged and yields null. With any nonzero byUrl none of them is required,
        /// so a setting with only byUrl set still parses.
        /// </summary>
        public static OssSetting TryParse(JsonNode oss)
        {
            if (oss == null)
                return null;

            var inst = new OssSetting
            {
                accessKeyId = oss["accessKeyId"],
                accessKeySecret = oss["accessKeySecret"],
                bucketName = oss["bucketName"],
                endpoint = oss["endpoint"],
                byUrl = oss["byUrl"],
            };

            if (string.IsNullOrEmpty(inst.accessKeyId) && inst.byUrl == 0)
            {
                GlobalLogger.Error("oss.accessKeyId is null");
                return null;
            }
            if (string.IsNullOrEmpty(inst.accessKeySecret) && inst.byUrl == 0)
            {
                GlobalLogger.Error("oss.accessKeySecret is null");
                return null;
            }
            if (string.IsNullOrEmpty(inst.bucketName) && inst.byUrl == 0)
            {
                GlobalLogger.Error("oss.bucketName is null");
                return null;
            }
            if (string.IsNullOrEmpty(inst.endpoint) && inst.byUrl == 0)
            {
                GlobalLogger.Error("oss.endpoint is null");
                return null;
            }
            return inst;
        }

        public IStorageService GetService()
        {
            return new OssService(this);
        }
    }
}
