/*
 * Three login steps: one fetches the remote config JSON, one completes at once after logging an
 * error, and one downloads the version file and compares it with the local and app versions.
 * LoginAct_GetConfig keeps its coroutine in its own per-input context and advances it on each
 * update. LoginAct_LoadVersion hands its coroutine to an RpxProgress context. Both write their
 * results into shared static state (NativeManager.configInfo, VersionGroup) for later steps to
 * read.
 */
using System.Collections;

using game.central;

using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.native;
using pure.net.http;
using pure.ticker;
using pure.utils.debug;

namespace game.entry {
    public class LoginAct_GetConfig : CpxLoginAction {

        /// <summary>
        /// Per-input state that holds the config coroutine between updates.
        /// </summary>
        private sealed class Context : pure.stateMachine.machine.RpxContext {
            internal IEnumerator progress;
        }

        protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            var ctx = this.GetContext<Context>(input);
            // The config URL comes from the SDK info. As an iterator, load does no work until the
            // first MoveNext in OnUpdate.
            ctx.progress= load((string)NativeManager.sdkInfo["configURL"]);
            ctx.status = CompStatus.RUNING;
        }
        protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            var ctx = this.GetContext<Context>(input);
            if (ctx.status==CompStatus.RUNING) {
                // Each update advances the coroutine one step. When it runs out, the coroutine is
                // dropped and the context is marked complete, and status.Get() turns that into the
                // behavior result.
                if (ctx.progress!=null && !ctx.progress.MoveNext()) {
                    ctx.progress = null;
                    ctx.status = CompStatus.COMPLETE;
                }
            }
            return ctx.status.Get();
        }

        /// <summary>
        /// Starts the record manager with the upload value and server address taken from the
        /// fetched config.
        /// </summary>
        private static void start_record_manager(pure.utils.json.JsonNode jo) {
            string remote = (string)jo["RecordServerURL"];
            int upload = (int)jo["UploadRecord"];
            pure.record.RecordManager.Start(upload, remote);
        }
        /// <summary>
        /// With no network, or when the request fails, an empty config object is stored and
        /// recording starts with upload 0 and no server. Later steps that read configInfo therefore
        /// still find an object.
        /// </summary>
        private static IEnumerator load(string url) {
            if (!NativeManager.network){
                stimulate_no_network();
                yield break;
            }

            var req = load_config(url);
            while (!req.isDone) {
                yield return null;
            }
            if (req.error) {
                stimulate_no_network();
                yield break;
            }

            // Only a successful response is stored. It is then used both to start recording and to
            // set up the remote asset site.
            NativeManager.configInfo = req.asset;

            start_record_manager(req.asset);

            RemoteAssetSite.ParseConfigInfo(req.asset);
        }
        /// <summary>
        /// Builds a GET request carrying the JSON form {"cmd":"get_config"}. A timestamp is
        /// appended as the query, giving url?&lt;timestamp&gt;.
        /// </summary>
        private static Req_Json load_config(string url) {
            var jo = new pure.utils.json.JsonObject {
                ["cmd"] ="get_config",
            };
            var req = new Req_Json {
                url = $"{url}?{SystemTime.GetTimeStamp()}",
                method =HttpMethod.Get,
                mode = LoadMode.Load,
                formType = FormType.Json, 
                form = jo
            };
            // When a storage exists, the response is saved under a file name derived from the full
            // URL, timestamp included.
            req.storage = RemoteAssetSite.GetStorage();
            if (req.storage !=null) {
                req.storage.SetName(RemoteAssetSite.UriToFileName(req.url));
            }
            // The request returned by the loader replaces the local one and is the object that
            // load polls for isDone.
            req = AssetDB.loader.Load(req, true);
            return req;
        }
        private static void stimulate_no_network() {
            NativeManager.configInfo = new pure.utils.json.JsonObject();
            pure.record.RecordManager.Start(0, null);
        }
    }
    /// <summary>
    /// This step completes in OnStart and only logs an error. Its purgeUnused field is not read
    /// here.
    /// </summary>
    public class LoginAct_LoadPatch : CpxLoginProcess {
        public bool purgeUnused;
        protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            var ctx = this.GetContext<pure.stateMachine.machine.RpxZero>(input);
            ctx.status = CompStatus.COMPLETE;
            GlobalLogger.Error("LoginAct_LoadPatch is Obsolute");
        }
        protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
    public class LoginAct_LoadVersion : CpxLoginAction {
		/// <summary>
		/// Name of the preloader child that is shown during the version download and hidden after
		/// it.
		/// </summary>
		const string BAR_VIEW = "sub_0";

		public string url;
		protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			// url is passed only for the error message. The download address is built from
			// RemoteAssetSite.ResourceRoot.
			GetContext<pure.stateMachine.machine.RpxProgress>(input).Start(process(input, this.url));
		}
		protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
			return GetContext<pure.stateMachine.machine.RpxProgress>(input).MoveNext();
		}
		private static IEnumerator process(pure.stateMachine.machine.CpxInput input, string url) {
			GameEntity game = input.GetEntity<GameEntity>();
			
			SetChildEnabled(game.preloader, BAR_VIEW, true);

			// input.now is appended as the query, giving <ResourceRoot>/version.ver?<now>.
			Req_Bytes req = new Req_Bytes {
				url = $"{RemoteAssetSite.ResourceRoot}/{"version.ver"}?{input.now}",
				mode = LoadMode.Load
			};
			req.storage = RemoteAssetSite.GetStorage();
			if (req.storage != null) {
                req.storage.SetName(RemoteAssetSite.ObjectName("version.ver"));
			}
            // This request goes through AppCenter.loader, while the config request uses
            // AssetDB.loader.
            AppCenter.loader.Load(req, true);
			
			while (!req.isDone) {
				yield return null;
			}
			// On failure the coroutine yields forever, so this step never finishes and the bar
			// stays shown.
			if (req.error) {
				GlobalLogger.Error($"url is Invalid{url}");
				while (true)
					yield return null;
			}

            //read根目录版本
            var current = AssetDB.instance.version;
            var remote = VersionGroup.GetCache(AssetStorge.Remote);
            remote.ver.Read(req.asset);
            // Flags are OR-ed into VersionGroup.higher. For example, remote version 12 over local
            // 11 sets kRemote, and a remote minimum SDK above the app version sets kApp.
            if (remote.ver.version > current.version) {
                VersionGroup.higher|= VersionHigher.kRemote;
            }
            if (remote.ver.minimumSdk > NativeManager.appVersion) {
                VersionGroup.higher |= VersionHigher.kApp;
            }
            // The remote minimum SDK is stored whether or not it exceeds the app version.
            VersionGroup.miniumnSdk = remote.ver.minimumSdk;

            SetChildEnabled(game.preloader, BAR_VIEW, false);
        }
    }
}
