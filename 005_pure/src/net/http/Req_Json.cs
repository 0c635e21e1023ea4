/*
 * Request whose text response is parsed into a JsonNode.
 */
namespace pure.net.http
{
    using System;
    using UnityEngine;
    using utils.json;

    public class Req_Json : RequestHttp<JsonNode>
    {
        public override void Complete(IRemoteMemoryLoader loader)
        {
            var node = parse(loader.text);
            asset = node;
            OnComplete();
        }

        /// <summary>
        /// An empty response throws, and a parse failure is logged with the URL and rethrown, so
        /// OnComplete is not reached and listeners hear nothing from this path.
        /// </summary>
        JsonNode parse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new Exception($"{url} response is null");
            }
            try
            {
                return Json.Parse(str);
            }
            catch (Exception)
            {
                Debug.LogError($"{url} parse json error");
                throw;
            }
        }
    }
}
