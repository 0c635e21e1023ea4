/*
 * Reads OSS connection settings from a JSON node and creates services from them. TryParse returns
 * null for a null node. When byUrl is 0 it also needs non-empty accessKeyId, accessKeySecret,
 * bucketName and endpoint, and logs and returns null at the first one missing. With byUrl non-zero
 * none of them is required.
 */
using pure.net.http;
using pure.utils.debug;
using pure.utils.json;

namespace pure.net.oss
{
    class Poss_Setting: IStorageServiceConfig
    {
        public string endpoint;
        public string bucketName;
        public string accessKeyId;
        public string accessKeySecret;
        public int    byUrl;

        public static Poss_Setting TryParse(JsonNode oss)
        {
            if (oss == null)
            {
                return null;
            }

            var obj = new Poss_Setting()
            {
                accessKeyId = (string)oss["accessKeyId"],
                accessKeySecret = (string)oss["accessKeySecret"],
                bucketName = (string)oss["bucketName"],
                endpoint = (string)oss["endpoint"],
                byUrl = (int)oss["byUrl"],
            };
            if (string.IsNullOrEmpty(obj.accessKeyId) && obj.byUrl == 0)
            {
                GlobalLogger.Error("oss.accessKeyId is null");
                return null;
            }

            if (string.IsNullOrEmpty(obj.accessKeySecret) && obj.byUrl == 0)
            {
                GlobalLogger.Error("oss.accessKeySecret is null");
                return null;
            }

            if (string.IsNullOrEmpty(obj.bucketName) && obj.byUrl == 0)
            {
                GlobalLogger.Error("oss.bucketName is null");
                return null;
            }

            if (string.IsNullOrEmpty(obj.endpoint) && obj.byUrl == 0)
            {
                GlobalLogger.Error("oss.endpoint is null");
                return null;
            }

            return obj;
        }

        /// <summary>
        /// Each call builds a new service, so objectName set on one is not seen by another.
        /// </summary>
        public IStorageService GetService()
        {
            return new Poss_Service(this);
        }
    }
}
