/*
 * Brings the local asset database up to date with the server in four phases, run as a coroutine:
 * load the remote manifest, compare it with local and persisted manifests, download changed files,
 * and write the new database. Per-file download state lives in an AssetDownloadRecord, so an
 * interrupted run can skip files already finished. Comparison and the final write run on worker
 * threads while the coroutine polls flags each frame. Download units start during comparison and
 * report back through on_asset_loaded. A failed manifest download ends the run early, and any
 * failed file stops the final write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using pure.assetdb;
using pure.cpp;
using pure.net.http;
using pure.utils.fileTools;
using pure.utils.json;
using pure.utils.task;
using pure.utils.task.interfaces;

namespace game.asset {
    public class AssetDownload {
        // ReSharper disable InconsistentNaming
        private const string ROOT = "/download/";
        /// <summary>
        /// Holds the per-file record in the temp download folder. That folder is deleted after a
        /// successful write.
        /// </summary>
        private const string RECORD_FILE = "record.bin";
        /// <summary>
        /// A cached copy of the remote manifest. It is reused only when the record's version equals
        /// the remote version.
        /// </summary>
        private const string ASSET_FILE = "asset.bin";
        // ReSharper restore InconsistentNaming

        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 流程步骤
        private enum Step {
            /// <summary>
            /// Phase indices passed to the progress bar, in the order Start runs them.
            /// </summary>
            kLoadManifest,
            kCompareFiles,
            kLoadFiles,
            kWriteAssetDB
        }
        #endregion

        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 成员变量

        private StringBuilder _errmsg;
        private IProgressBar _progressBar;
        /// <summary>
        /// Manifest read from the server or from the cached asset.bin. On success it becomes the
        /// new AssetDB instance.
        /// </summary>
        private AssetDB _remote;
        private AssetDB _local;
        /// <summary>
        /// Manifest decoded from bundle.ver in the persistent cache. It is loaded only when the
        /// current database uses stream storage, and it stays null otherwise or when reading fails.
        /// </summary>
        private AssetDB _persist;
        private VersionData _remoteVer;
        private AssetDownloadRecord _record;
        private readonly string _tempDir;
        private readonly string _tempRecord;

        private AssetProgress_Compare _p_cmp;
        private AssetProgress_Load _p_load;

        /// <summary>
        /// Maps a hotfix file to the version already preloaded. It is null when hotfix_rec.json is
        /// absent or cannot be parsed.
        /// </summary>
        private Dictionary<string, int> _hotfix_ver;
        #endregion
        
        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 成员属性

        public bool isDone { get; private set; }

        public bool error { get; private set; }

        /// <summary>
        /// Holds one line per failure, covering the manifest download and each failed file.
        /// </summary>
        public string errorMessage { get { return _errmsg.ToString(); } }
        #endregion

        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 构造函数
        public AssetDownload(IProgressBar bar) {
            _progressBar = bar;
            _tempDir = FileTools.persistentPath + ROOT;
            _tempRecord = _tempDir + RECORD_FILE;
            _errmsg = new StringBuilder();
        }

        /// <summary>
        /// Reads a JSON array of objects that have id and version fields. A non-array yields null.
        /// A duplicate id makes Add throw, which is logged and turns the whole table into null.
        /// </summary>
        private static Dictionary<string, int> read_preload() {
            var path = FileTools.persistentCachePath + "/hotfix_rec.json";
            if (!System.IO.File.Exists(path)) return null;
            var text = System.IO.File.ReadAllText(path);
            try {
                var table = new Dictionary<string, int>();
                var node = Json.Parse(text) as JsonArray;
                if (node == null) return null;
                foreach (JsonNode item in node) {
                    string url = (string)item["id"];
                    int version = (int)item["version"];
                    table.Add(url, version);
                }
                return table;
            }
            catch (Exception e) {
                pure.utils.debug.GlobalLogger.Error(e);
                return null;
            }
        }
        #endregion

        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 实现：加载
        private void read_pesist() {
            var persistentCachePath = FileTools.persistentCachePath;
            byte[] buffer;
            if (!CppFileTools.ReadFile(persistentCachePath, "bundle.ver", out buffer, CppFileReadMode.Recover))
                return;
            _persist = new AssetDB();
            new AssetDecoder(_persist).Decode(buffer, true);
        }

        private void read_local() {
            // The record is read before the remote manifest is loaded, because its version decides
            // whether asset.bin can be reused.
            _record = new AssetDownloadRecord(_tempRecord).Read();
            _local = AssetDB.instance;
            if (_local.storage == StoragePath.Stream)
                read_pesist();
        }

        /// <summary>
        /// On a version match with a readable asset.bin, nothing is downloaded. Otherwise it
        /// downloads bundle.ver, clears the record, caches the bytes and parses them.
        /// </summary>
        private IEnumerator load_remote() {
            var file = _tempDir + ASSET_FILE;
            _remote = new AssetDB();
            byte[] buffer;
            if (_record.version == _remoteVer.version && FileTools.ReadFile(file, out buffer)) {
                _remote.Read(buffer);
                yield break;
            }
            var req = new Req_Bytes {
                url = string.Format("{0}/{1}?{2}", RemoteAssetSite.ResourceRoot, "bundle.ver", _remoteVer),
                mode = LoadMode.Raw,
                progressBar = _progressBar,
                fileSize = 1000
            };
            if ((req.storage = RemoteAssetSite.GetStorage()) != null) {
                req.storage.SetVersion(_remoteVer.version).SetName(RemoteAssetSite.ObjectName("bundle.ver"));
            }
            _progressBar.SetPhase((int)Step.kLoadManifest);
            req = AssetDB.loader.Load<Req_Bytes>(req, true);
            while (!req.isDone) yield return null;
            // On a failed download _remote stays empty; error is set so the pass ends before
            // compare.
            if (req.error) {
                _errmsg.AppendLine("remote bundle.ver download error");
                error = true;
                yield break;
            }
            // Clearing the record truncates record.bin to a zero version header. This keeps file
            // statuses from an older manifest from being trusted against the new one.
            _record.Clear();
            FileTools.WriteFile(file, req.asset);
            _remote.Read(req.asset);
        }
        #endregion

        //********************************************************************
        //********************************************************************
        //********************************************************************
        #region 实现：流程
        public IEnumerator Start() {
            _remoteVer = VersionGroup.GetVersion(AssetStorge.Remote);
            read_local();
            var step = load_remote();
            while (step.MoveNext()) yield return null;
            if (error) {
                isDone = true;
                yield break;
            }

            // Written to the record at once. A run stopped after this point can reuse asset.bin
            // and the per-file entries on the next start.
            _record.version = _remoteVer.version;
            step = compare();
            while (step.MoveNext()) yield return null;
            step = load();
            while (step.MoveNext()) yield return null;
            step = close_download();
            while (step.MoveNext()) yield return null;
            isDone = true;
        }

        private IEnumerator compare() {
            _p_cmp = new AssetProgress_Compare();
            _p_load = new AssetProgress_Load { progressBar = _progressBar };
            _progressBar.Clear();
            _progressBar.Add(_p_cmp);
            _progressBar.SetPhase((int)Step.kCompareFiles);
            // The total starts at 1 so the bar is not 0 of 0 while the worker is still counting.
            _p_cmp.totalValue = 1; //先加一，表示在计算
            // The worker fills _p_cmp and starts download units. The coroutine only polls done.
            ThreadSystem.Run(async_file_cmp);

            while (!_p_cmp.done) {
                _progressBar.Update();
                yield return null;
            }
        }

        /// <summary>
        /// Sums all sheet sizes before comparing any of them. For example, with sheets of 10 and 5
        /// entries, the total becomes 16 and currentValue ends at 15, because of the initial 1.
        /// </summary>
        private void async_file_cmp() {
            _hotfix_ver = read_preload();
            AssetType[] ats = AssetFactory.fileAssetTables;
            foreach (var at in ats) {
                var sheet = _remote.Sheet(at);
                _p_cmp.totalValue += sheet.size;
            }
            foreach (var at in ats) sheet_cmp(at);
            _p_cmp.done = true;
        }

        /// <summary>
        /// Decides a download when a stream manifest is in use. Example: stream v3, persist v5,
        /// remote v4 picks persist v5, which is at least v4, so remote takes persist's storge and
        /// nothing is downloaded. With remote v6 instead, it returns true, unless remote's storge
        /// is Remote.
        /// </summary>
        private static bool must_download_stream_base(IFileAsset stream, IFileAsset persist, IFileAsset remote) {
            if (stream == null) {
                //1. Persist 中存如果存在流数据，则判断版本
                //2. 如果Persist也不存在或者版本落后则必须
                return remote.storge != AssetStorge.Remote;
            }

            if (persist == null) {
                //持久化没找到文件，则一定使用流数据
                //流数据的版本比远端新，则也不用下载
                if (remote.version > stream.version) return true;
                return remote.storge == AssetStorge.Persist;
            }

            // On equal versions persist is chosen, because the test is strict.
            var local = stream.version > persist.version ? stream : persist;
            if (local.version >= remote.version) {
                remote.storge = local.storge;
                return false;
            }
            //如果远端的文件是必须存在的就不用下载了
            if (remote.storge == AssetStorge.Remote) return false;
            //当本地版本比远端落后，就需要改变地址的指向
            remote.storge = AssetStorge.Persist;
            return true;
        }

        /// <summary>
        /// The same rule as the stream case, but with one local copy. A missing local copy means a
        /// download unless remote's storge is Remote.
        /// </summary>
        private static bool must_download_persist_base(IFileAsset local, IFileAsset remote) {
            if (local == null) return remote.storge != AssetStorge.Remote;
            if (local.version >= remote.version) {
                remote.storge = local.storge;
                return false;
            }
            //如果远端的文件是必须存在的就不用下载了
            if (remote.storge == AssetStorge.Remote) return false;
            //当本地版本比远端落后，就需要改变地址的指向
            remote.storge = AssetStorge.Persist;
            return true;
        }

        private void sheet_cmp(AssetType type) {
            var local_sheet = _local.Sheet(type);
            var remote_sheet = _remote.Sheet(type);
            var persist_sheet = _persist == null ? null : _persist.Sheet(type);
            foreach (var asset in remote_sheet) {
                _p_cmp.currentValue++;
                var id = asset.id;
                var rf = (IFileAsset)asset;
                var lf = local_sheet.SelectOne<IFileAsset>(id);
                
                //在使用流数据的情况下，需要比较Steam 和 Persist
                //Steam传过来的数据可能包含自己的'shaders.ab'，比远端要新
                //Persist的数据可能是是之前下载的，比远端要新
                bool download;
                if (_local.storage == StoragePath.Stream) {
                    var pf = persist_sheet == null ? null : persist_sheet.SelectOne<IFileAsset>(id);
                    download = must_download_stream_base(lf, pf, rf);
                } else {
                    download = must_download_persist_base(lf, rf);
                }
                
                if (!download) continue;
                //设置资源地址
                rf.storge = AssetStorge.Persist;
                var file = rf.filePath;
                //判断断点可继续之前下载过
                if (!_record.RequireDownload(file, rf.hashCode)) continue;

                //在安装的客户端首次启动的场景
                //Action.orders.xml 之需要下载受影响的部分order的数据
                //shaders.ab 需要下载
                if ((VersionGroup.dirty & DirtyAsset.kShader) == 0 && file.Contains("shaders.ab")) {
                    VersionGroup.dirty |= DirtyAsset.kShader;
                }
                if ((VersionGroup.dirty & DirtyAsset.kLua) == 0 && type == AssetType.Lua) {
                    VersionGroup.dirty |= DirtyAsset.kLua;
                }
                if ((VersionGroup.dirty & DirtyAsset.kLang ) == 0 && type == AssetType.Lang) {
                    VersionGroup.dirty |= DirtyAsset.kLang;
                }
                if ((VersionGroup.dirty & DirtyAsset.kHotfix ) == 0 && type == AssetType.Hotfix) {
                    //只记录，预加载未成功的资源
                    if (_hotfix_ver != null) {
                        int v;
                        // This continue skips the download itself, not only the flags. The check
                        // runs only while kHotfix is unset, so once one hotfix file sets the flag,
                        // later ones download without consulting the table.
                        if (_hotfix_ver.TryGetValue(file, out v) && v >= rf.version)
                            continue;
                    }

                    VersionGroup.dirty |= DirtyAsset.kHotfix;
                    VersionGroup.higher |= VersionHigher.kHotfix;
                }
                _p_load.cnt_total++;
                _p_load.totalValue += rf.fileSize;
                // Lua, Lang and Hotfix files are requested with atomic set.
                var atomic = type == AssetType.Lua || type == AssetType.Lang || type == AssetType.Hotfix;
                // The download starts immediately on the comparison thread. Its bytes are counted
                // by _p_load.
                new AssetDownloadUnit(_p_load, rf, atomic, on_asset_loaded).Start();
            }

            //Persist 下清理过期的缓存文件
            if (persist_sheet != null) {
                var persistentCachePath = FileTools.persistentCachePath;
                foreach (var asset in persist_sheet) {
                    var lf = remote_sheet.SelectOne(asset.id);
                    if (lf != null) continue;
                    var file = persistentCachePath + asset.file;
                    if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Waits until every started unit has reported, whether it succeeded or failed, and flushes
        /// record changes to disk each frame so progress survives an interruption.
        /// </summary>
        private IEnumerator load() {
            if (_p_load.cnt_total == 0) yield break;
            _progressBar.Clear();
            _progressBar.Add(_p_load);
            _progressBar.SetPhase((int)Step.kLoadFiles);
            while (_p_load.cnt_loaded < _p_load.cnt_total) {
                _p_load.Update();
                _progressBar.Update();
                _record.FlushToDisk();
                yield return null;
            }
        }

        /// <summary>
        /// Runs on the main thread, posted by AssetDownloadUnit. It is called at most once per
        /// unit.
        /// </summary>
        private void on_asset_loaded(IFileAsset asset, LoadStatus status) {
            // Only Complete marks a file finished; any other status leaves it idle so the next run
            // fetches it again.
            var download_status = status == LoadStatus.Complete ? AssetDownloadStatus.Complete : AssetDownloadStatus.Idle;
            _record.Set(asset.filePath, asset.hashCode, download_status);
            if (status == LoadStatus.Error) {
                var errmsg = string.Format("{0} download fail", asset.filePath);
                _errmsg.AppendLine(errmsg);
                error = true;
            }
        }

        /// <summary>
        /// Set by the worker thread at the end of async_close_download and polled by
        /// close_download.
        /// </summary>
        private bool _asset_write_done;

        private IEnumerator close_download() {
            // With any failed file, nothing is written, and the temp folder and record remain for
            // the next run.
            if (_p_load.cnt_error > 0) {
                UnityEngine.Debug.LogError(string.Format("fatal load process fail, cnt error:{0}", _p_load.cnt_error));
                yield break;
            }
            
            _progressBar.SetPhase((int)Step.kWriteAssetDB);
            ThreadSystem.Run(async_close_download);
            while (!_asset_write_done)
                yield return null;
        }

        /// <summary>
        /// Writes the version file and the database file, then swaps the new manifest in as the
        /// AssetDB instance. The record is disposed before the temp folder is deleted, so its
        /// writer is closed first.
        /// </summary>
        private void async_close_download() {
            var recod = _remoteVer;
            if (_local.storage == StoragePath.Stream) {
                //必须统一两个目录实际才可以写入一个版本库
                var version = VersionGroup.GetVersion(AssetStorge.Stream);
                // Example: remote version 12 with stream version 15 writes 15.
                if (recod.version < version.version) recod = version;
            }
            FileTools.WriteFile(AssetDB.cacheVersionFile, recod.ToBuffer());
            new AssetDBWriter(AssetDB.cacheFile, _remote).Write();
            _remote.SetStorage(StoragePath.Persistent);
            _remote.SetVersion(recod);
            AssetDB.SetInstance(_remote);
            RemoteBufferPool.Clear();
            if (_record != null) {
                _record.Dispose();
                _record = null;
            }
            if (System.IO.Directory.Exists(_tempDir)) System.IO.Directory.Delete(_tempDir, true);
            _asset_write_done = true;
        }
        #endregion
    }
}
