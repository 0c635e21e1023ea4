/*
 * Defines the conditions and actions of the login state machine. Each condition computes a `hit`
 * (a bit of VersionGroup's dirty or higher flags, the network state, or the configured ABI) and
 * returns `hit == compare`, so one class can test either polarity. Most actions run a coroutine:
 * OnStart hands an enumerator to an RpxProgress context with Start, and OnUpdate returns that
 * context's MoveNext result each tick. The actions share state through the GameEntity: PreloadShow
 * sets game.preloader and PreloadHide clears and destroys it, and EnterLogoShow sets
 * game.enterLogo and EnterLogoHide destroys it. The loading bars use children of game.preloader,
 * so they only appear once PreloadShow has run.
 */
using System;
using System.Collections;

using pure.stateMachine.machine;
using pure.behavior;
using pure.assetdb;
using pure.utils.fileTools;

using game.central;
using pure.native;

using game.ui;
using pure.database.config;
using pure.lua;
using XLua;
using pure.net.http;
using game.mediator.bar;
using pure.cpp;
using pure.utils.memory;
using pure.database.structure.tree;
using pure.ui;
using UnityEngine;
using game.mediator;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.task.interfaces;
using game.asset;

namespace game.entry {

    public abstract class CpxLoginAction : CpxAction {
        /// <summary>
        /// Looks up `childName` under `go` (Transform.Find also accepts slash-separated paths) and
        /// shows or hides it. Returns the child when it is found. Otherwise it returns `go`
        /// unchanged, which may be null.
        /// </summary>
        protected static GameObject SetChildEnabled(GameObject go, string childName, bool enabled) {
            if(go) {
                var p = go.transform.Find(childName);
                if(p) {
                    p.gameObject.SetActive(enabled);
                    return p.gameObject;
                }
            }
            return go;
        }
    }
    /// <summary>
    /// Base for actions that show a Lua-driven progress bar. `panel` names the bar's view,
    /// `luaFile` the Lua table that drives it, and `keep` is passed to the bar as given.
    /// </summary>
    public abstract class CpxLoginProcess : CpxAction {
        public string luaFile;
        public string panel;
        public bool keep;
        /// <summary>
        /// Creates a new LoginBar_Lua on each call. copy_process wraps it in `using`, so the bar is
        /// disposed whether the coroutine succeeds or stops on an error.
        /// </summary>
        protected LoginBar_Lua GetBar(GameEntity game) {
            return new LoginBar_Lua(game, panel, luaFile).SetKeep(keep);
        }
        /// <summary>
        /// Same lookup as the helper in CpxLoginAction. It is needed here because this class
        /// derives from CpxAction directly.
        /// </summary>
        protected static GameObject SetChildEnabled(GameObject go, string childName, bool enabled) {
            if(go) {
                var p = go.transform.Find(childName);
                if(p) {
                    p.gameObject.SetActive(enabled);
                    return p.gameObject;
                }
            }
            return go;
        }
    }

    public class LoginCon_HasDirtyAsset : CpxCondition {
        public DirtyAsset element;
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // True when any bit of `element` is set in VersionGroup.dirty. With `compare` false
            // the condition passes only when none of those bits is set.
            var hit = (0 != (VersionGroup.dirty & element));
            return hit == compare;
        }
    }
    public class LoginCon_IsAbi : CpxCondition {
        public AppAbi abi;
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // `hit` depends only on whether the configured `abi` field is AppAbi.Android. It does
            // not read the context.
            bool hit = AppAbi.Android == abi;
            return hit == compare;
        }
    }
    public class LoginCon_IsLowCritical : CpxCondition {
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // Tests only the kApp bit of VersionGroup.higher.
            var hit = ((int)VersionGroup.higher & (int)VersionHigher.kApp) != 0;
            return hit == compare;
        }
    }
    public class LoginCon_IsNetwork : CpxCondition {
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            return NativeManager.network == compare;
        }
    }
    public class LoginCon_IsStreamHigh : CpxCondition {
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // Tests only the kStream bit of VersionGroup.higher.
            var hit = ((int)VersionGroup.higher & (int)VersionHigher.kStream) != 0;
            return hit == compare;
        }
    }
    public class LoginCon_IsVersionHigher : CpxCondition {
        public VersionHigher element;
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // True when VersionGroup.higher shares any bit with `element`. For example, an element
            // combining kApp and kStream matches if either bit is set.
            var hit = (0 != (VersionGroup.higher & element));
            return hit == compare;
        }
    }
    public class LoginCon_IsVersionUpdate : CpxCondition {
        public bool compare;
        protected override bool CheckValidate(ref TransitionContext ctx) {
            // Tests only the kRemote bit of VersionGroup.higher.
            var hit = ((int)VersionGroup.higher & (int)VersionHigher.kRemote) != 0;
            return hit == compare;
        }

    }

    public class LoginAct_BgLoadAsset : CpxLoginAction {
        /// <summary>
        /// Per-run state. `st` tracks the phase, `total` and `done` count queued and finished
        /// requests, and `saving` with `lastSaveTime` guards database writes. Clean drops the
        /// reference to the queue.
        /// </summary>
        sealed class Context : RpxContext {
            public status_t st;
            public int total;
            public int done;
            public bool saving;
            public float lastSaveTime;
            public LoadQueue queue;
            protected override void Clean() {
                queue = null;
            }
        }
        enum status_t {
            Parsing,
            ParseDone,
            Loading,
            AllDone
        }
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            ctx.st = status_t.Parsing;
            // A LoadQueue created with the argument 1. It collects the requests that runbackground
            // adds.
            ctx.queue = new LoadQueue(1);
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            // This node always reports Running, so it never ends on its own.
            return BehaviorStatus.Running;
        }
        /// <summary>
        /// Writes the database to AssetDB.cacheFile. It clears `saving` only after Write returns.
        /// </summary>
        static void save_db(Context ctx, AssetDB db) {
            new AssetDBWriter(AssetDB.cacheFile, db).Write();
            ctx.saving = false;
        }
        /// <summary>
        /// Walks every file-asset table of AssetDB.instance and queues a Req_AssetFile for each
        /// IFileAsset stored Remote, counting them in `total`. For example, three remote assets
        /// give total 3 and the phase becomes ParseDone. With none, it goes straight to AllDone.
        /// </summary>
        static void runbackground(Context ctx) {
            var tbs = AssetFactory.fileAssetTables;
            var db = AssetDB.instance;
            var queue = ctx.queue;
            foreach(var ty in tbs) {
                var sh = db.Sheet(ty);
                foreach(var ast in sh) {
                    if(ast is not IFileAsset fa) {
                        continue;
                    }
                    if(fa.storge != AssetStorge.Remote) {
                        continue;
                    }
                    var req = new Req_AssetFile(fa, db);
                    queue.LoadAsset(req);
                    ctx.total += 1;
                }
            }
            ctx.st = ctx.total > 0 ? status_t.ParseDone : status_t.AllDone;
        }
    }
    public class LoginAct_CopyBundle : CpxLoginProcess {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(copy_process(input));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        /// <summary>
        /// Polls the ABCopier once per frame and feeds its current and total counts to the bar. The
        /// bar starts at 0 of 1, so it shows empty before the copier reports anything.
        /// </summary>
        IEnumerator copy_process(CpxInput input) {
            var game = input.GetEntity<GameEntity>();
            using(var bar = GetBar(game)) {
                bar.SetProgress(0, 1);
                var current = 0;
                var total = 0;
                var c = new ABCopier();
                while(!c.done) {
                    c.GetProgress(ref current, ref total);
                    bar.SetProgress(current, total);
                    yield return null;
                }
                // The error code is read before Dispose, because the copier is not used after
                // disposal.
                var err = c.error;
                c.Dispose();
                // On success the persist cache takes over the stream's version. Every file asset
                // in the stream database is re-marked Persist, and the database is pointed at the
                // persist storage path before being saved.
                if(err == ABCopier.ErrCode.None) {
                    var stream = VersionGroup.GetCache(AssetStorge.Stream);
                    var persist = VersionGroup.GetCache(AssetStorge.Persist);
                    persist.ver = stream.ver;
                    foreach(var at in AssetFactory.fileAssetTables) {
                        var tb = stream.db.Sheet(at);
                        foreach(var asset in tb) {
                            if(asset is not IFileAsset fa) {
                                continue;

                            }
                            fa.storge = AssetStorge.Persist;
                        }
                    }
                    stream.db.SetStorage(StoragePath.Persist);
                    // The database goes to AssetDB.cacheFile and the version beside it, to
                    // AssetDB.cacheVersionFile.
                    new AssetDBWriter(AssetDB.cacheFile, stream.db).Write();
                    FileTools.WriteFile(AssetDB.cacheVersionFile, stream.ver.ToBuffer());
                } else {
                    // On failure the bar shows the numeric error code, and nothing is written to
                    // the cache.
                    bar.ShowErrorCode((int)err);
                    yield break;
                }
            }
        }
    }
    public class LoginAct_LoadBundleFiles : CpxLoginProcess {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(process(input));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        IEnumerator process(CpxInput input) {
            var game = input.GetEntity<GameEntity>();
            // An empty `panel` means no bar. If the named child is missing, SetChildEnabled
            // returns the preloader itself, and the bar is built on it.
            var o = string.IsNullOrEmpty(panel) ? null : SetChildEnabled(game.preloader, panel, true);
            IProgressBar bar = null;
            // The bar exists only when a view was found and the Lua table is registered. Otherwise
            // the download runs without progress display.
            if(o && LuaManager.TryGet(luaFile, out var lua)) {
                bar = new LuaLoaderBar(o, lua);
            }
            var loader = new AssetDownload(bar);
            var e = loader.Start();
            while(e.MoveNext()) {
                yield return null;
            }
            // The enumerator from Start can finish before the download completes, so the coroutine
            // also waits on isDone.
            while(!loader.isDone) {
                yield return null;
            }
            // On error the panel stays visible with the message shown, and the coroutine ends
            // without hiding it.
            if(loader.error) {
                if(bar != null) {
                    bar.Error(loader.errorMessage);
                }
                GlobalLogger.Error(loader.errorMessage);
                yield break;
            }
            if(bar != null) {
                bar.Dispose();
                // The panel is hidden again only on the success path.
                SetChildEnabled(game.preloader, panel, false);
            }
        }
    }
    public sealed class LoginAct_ForceReInstall : CpxLoginAction {
        public string luaFile;
        public string panel;

        /// <summary>
        /// Shows the panel and draws the Lua bar once. OnUpdate then returns Running forever, so
        /// the flow stays on this screen.
        /// </summary>
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
            var game = input.GetEntity<GameEntity>();

            SetChildEnabled(game.preloader, panel, true);
            if(LuaManager.TryGet(luaFile, out var tb)) {
                // The bar is bound to the preloader object, not to the panel child that was just
                // enabled.
                var bar = new LuaLoaderBar(game.preloader, tb);
                bar.Update();
            }

        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Running;
        }
    }
    public class LoginAct_EnterLogoHide : CpxLoginAction {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var game = input.GetEntity<GameEntity>();
            var view = game.enterLogo;
            // The field is cleared before the destroy, so no later node sees a destroyed logo. A
            // second run finds null and does nothing.
            game.enterLogo = null;
            if(view) {
                GameObjectUtils.SetActive(view, false);
                UnityEngine.Object.DestroyImmediate(view);
            }
            // The work is finished inside OnStart. OnUpdate only returns Success.
            GetContext<RpxZero>(input).status = CompStatus.COMPLETE;
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return BehaviorStatus.Success;
        }
    }
    public sealed class LoginAct_EnterLogoShow : CpxLoginAction {
        public string panel;
        public float duration = 1f;
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            // The status is set to COMPLETE before the prefab loads. The early returns below
            // therefore leave no coroutine started.
            ctx.status = CompStatus.COMPLETE;

            var loader = new PrefabLoader();
            loader.Read(panel, AssetLife.KeepForever);
            if(!loader.prefab) {
                return;
            }
            var o = loader.prefab;
            if(!o) {
                return;
            }
            ctx.Start(process(o, input.GetEntity<GameEntity>()));
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        static IEnumerator process(GameObject prefab, GameEntity game) {
            // InitShader runs on the prefab's mask components before any instance is made from it.
            var ps = prefab.GetComponentsInChildren<PTransparentMask_Dll>();
            for(int i = 0; i < ps.Length; i++) {
                ps[i].InitShader();
            }
            var logo = GameObjectUtils.Instantiate(prefab);
            var ly = CanvasManager.uiGroup.GetLayerByName("Top");
            // With worldPositionStays false, the logo keeps its local layout under the "Top"
            // layer.
            logo.transform.SetParent(ly.transform, false);
            game.enterLogo = logo;
            var a = logo.GetComponent<Animation>();
            GameObjectUtils.SetActive(logo, true);
            // The coroutine lasts as long as the animation's PlayProcess enumerator.
            var u = a.PlayProcess(PlayMode.StopAll);
            while(u.MoveNext())
                yield return null;
        }
    }
    public sealed class LoginAct_PreloadHide : CpxLoginAction {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(process(input));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        static IEnumerator process(CpxInput input) {
            var game = input.GetEntity<GameEntity>();
            var o = game.preloader;
            // The preloader field is cleared at once, so later nodes no longer find it while the
            // hide animation plays.
            game.preloader = null;
            if(!o) yield break;
            var a = o.GetComponent<UIAnimation_Dll>();
            if(a) {
                var e = a.Play(UIAnimation_Dll.Mode.Hide);
                while(e.MoveNext()) {
                    yield return null;
                }
            }

            // The Lua state held on the entity is disposed here, after the hide animation.
            if(game.luaState != null) {
                game.luaState.Dispose();
                game.luaState = null;
            }


            GameObjectUtils.SetActive(o, false);
            // Deactivated immediately and destroyed after 0.5 seconds.
            GameObject.Destroy(o, 0.5f);

            // Passing true forces a collection before measuring. For example, 2097152 bytes are
            // logged as "C# memory 2048 K".
            var mem = GC.GetTotalMemory(true);
            GlobalLogger.Log($"C# memory {mem / 1024d} K");
        }
    }
    public sealed class LoginAct_PreloadShow : CpxLoginAction {
        public string panel;
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(process(input));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        IEnumerator process(CpxInput input) {
            var game = input.GetEntity<GameEntity>();
            // Loads the panel prefab asynchronously and keeps it loaded for good.
            var loader = AssetUtils.Load<GameObject>(panel, AssetLife.KeepForever);
            while(!loader.isDone)
                yield return null;
            var o = loader.asset;
            // On a failed load the error is logged and game.preloader stays unset, so later bar
            // and hide steps find nothing.
            if(!o) {
                GlobalLogger.Error($"{panel} load error");
                yield break;
            }
            var view = GameObjectUtils.Instantiate(o);
            var ly = CanvasManager.uiGroup.GetLayerByName("Top");
            view.transform.SetParent(ly.transform, false);
            view.SetActive(true);
            // Set before the show animation runs, so the preloader is available from this point.
            game.preloader = view;

            var a = view.GetComponent<UIAnimation_Dll>();
            if(a) {
                var e = a.Play(UIAnimation_Dll.Mode.Show);
                while(e.MoveNext()) {
                    yield return null;
                }
            }
        }
    }
    public class LoginAct_BindWrap : CpxLoginAction {
        public BindMethod bindMethod;
        public bool async;
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(bind());
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
        IEnumerator bind() {
            // In async mode BindAsync is advanced one step per frame. Otherwise Bind runs fully
            // during the first MoveNext.
            if(async) {
                var r = new BindRunner(bindMethod);
                var e = r.BindAsync();
                while(e.MoveNext()) {
                    yield return null;
                }
            } else {
                new BindRunner(bindMethod).Bind();
            }
        }
    }
    public class LoginAct_InitConfigure : CpxLoginAction {
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(process(input));
        }
        static IEnumerator process(CpxInput input) {
            var game = input.GetEntity<GameEntity>();
            // The entity's configFile is loaded as a ScriptableObject and must be a
            // ConfigureData_Dll, or the coroutine throws.
            var loader = AssetUtils.Load<ScriptableObject>(game.configFile, AssetLife.KeepForever);
            while(!loader.isDone)
                yield return null;
            var cgf = loader.asset as ConfigureData_Dll;
            if(!cgf || cgf == null) {
                throw new Exception($"ConfigData lost, file = {game.configFile}");
            }
            bool done = false;
            Exception error = null;
            // cgf.Init and then protoVer.Init run on a worker thread. Any exception is captured,
            // and `done` is set in every case so the polling loop below ends.
            pure.utils.task.ThreadSystem.Run(() => {
                try {
                    cgf.Init();
                    cgf.protoVer.Init();
                } catch(Exception e) {
                    error = e;
                }
                done = true;
            });
            while(!done) {
                yield return null;
            }
            // A worker failure is rethrown on the coroutine's side, wrapping the original
            // exception as the inner exception.
            if(error != null) {
                throw new Exception($"ConfigData init failed, file = {game.configFile}", error);
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
    }
}
