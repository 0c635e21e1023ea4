/*
 * Holds the remote site layout and game-server address read from a JSON config, plus optional
 * storage-service settings. ParseConfigInfo must run before the roots are read, because
 * Req_AssetFile builds its URL from ResourceRoot.
 */
namespace pure.net.http
{
    using System;
    using UnityEngine;
    using pure.assetdb;
	using pure.utils.debug;
	using pure.utils.json;
	using oss;

	public static class RemoteAssetSite
    {
		public static string SiteRoot { get; private set; }
		public static string PlatformRoot { get; private set; }
		public static string ResourceRoot { get; private set; }
		public static string PatchRoot { get; private set; }

        /// <summary>
        /// Keeps the text after the last '/' and drops any query, so "dir/a.txt?v=3" becomes
        /// "a.txt".
        /// </summary>
        public static string UriToFileName(this string uri)
        {
            var at = uri.LastIndexOf('/');
            if (at != -1)
            {
                int start = at + 1;
                uri =  uri.Substring(start, uri.Length - start);
            }
            at = uri.IndexOf('?');
            if (at != -1)
            {
                uri = uri.Substring(0, at);
            }
            return uri;
        }

        /// <summary>
        /// Prefixes the platform folder, so "ui/main" becomes "android/res/ui/main".
        /// </summary>
        public static string ObjectName(this string file)
        {
            return $"{"Android".ToLower()}/res/{file}";
        }

		static IStorageServiceConfig s_storage_config;
		/// <summary>
		/// Returns null until a config has supplied storage settings, and requests then fall back
		/// to plain HTTP.
		/// </summary>
		public static IStorageService GetStorage()
		{
			if(s_storage_config == null)
			{
				return null;
			}
			return s_storage_config.GetService();
		}
        public static void ParseSkdInfo(JsonNode jo)
        {
			read_service(jo);
        }
		const string RESOURCE_KEY = "ResourceURL";
		const string REMOTE_KEY = "RemoteURL";
		const string SERVER_KEY = "GameServer";

		/// <summary>The game server's address, "ip:port", from the config's GameServer key.</summary>
		public static string GameServer { get; private set; }

		/// <summary>
		/// Default parser that reads the "oss" entry when present and otherwise yields no storage
		/// config; it can be replaced before parsing.
		/// </summary>
		public static ParseStorgeConfigCallback storageConfigRetriever = n =>
		{
			if (n.ContainsKey("oss"))
			{
				var oss_str = n["oss"];
				return oss.Poss_Setting.TryParse(oss_str);
			}
			return null;
		};
		static void read_service(JsonNode jo)
		{
			s_storage_config = storageConfigRetriever?.Invoke(jo);
		}

        public static void ParseConfigInfo(JsonNode jo)
        {
			// GameServer and the storage config are read before the site check, so they are set
			// even when both URL keys are missing.
			read_service(jo);
			if (jo.ContainsKey(SERVER_KEY))
				GameServer = (string)jo[SERVER_KEY];
			// ResourceURL turns hot loading on; RemoteURL sets the same root with hot loading off.
			if (jo.ContainsKey(RESOURCE_KEY))
			{
				SiteRoot = (string)jo[RESOURCE_KEY];
				AssetUtils.hotloadAsset = true;
            }
            else if (jo.ContainsKey(REMOTE_KEY))
            {
                SiteRoot = (string)jo[REMOTE_KEY];
				AssetUtils.hotloadAsset = false;
            }
            else
            {
                GlobalLogger.Error("ResourceURL lost");
                return;
            }
            // One trailing slash is removed, so "root/" yields PlatformRoot "root/android",
            // ResourceRoot "root/android/res" and PatchRoot "root/android/patch".
            if (SiteRoot.EndsWith("/"))
            {
                SiteRoot = SiteRoot.Substring(0, SiteRoot.Length - 1);
            }

            PlatformRoot = SiteRoot + "/" + "Android".ToLower();
            ResourceRoot = PlatformRoot + "/res";
            PatchRoot = PlatformRoot + "/patch";
        }
    }
}
