/*
 * Describes one Unity asset bundle in the asset database and manages its loading and lifetime.
 * Load queues an asynchronous request through the shared loader, and the callback records either
 * the native bundle or an error. Read instead loads a local bundle synchronously. Either way,
 * listeners added with AddListener are told the outcome. Use and Release count references, and at
 * a count of zero a bundle not kept forever is unloaded. Dependency names are resolved lazily
 * against the bundle sheet, and ReadBytes and WriteBytes define the bundle's serialized record.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.events.simple;
using pure.utils.mathTools;
using pure.net.http;
using pure.utils.memory;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Bundle : Asset, IFileAsset
    {
        public Asset_Bundle()
        {
        }



        public class LoadEvent : SimpleEvent<Asset_Bundle, LoadStatus>
        {

        }

        private readonly LoadEvent _eventHandler = new LoadEvent();

        /// <summary>
        /// Nothing means not requested, Wait means a request is queued, and Loading is set only
        /// through StartLoading. Error and Loaded are outcomes; UnloadAsset turns Loaded back into
        /// Nothing.
        /// </summary>
        private enum Status
        {
            Nothing,
            Wait,
            Loading,
            Error,
            Loaded
        }

        private Status _status;
        private Asset_Bundle[] _depends;
        private int _referenceCount;
        /// <summary>
        /// Defaults to Remote, which Read refuses; ReadBytes overwrites it with the stored value.
        /// </summary>
        public AssetStorge storge { get; set; } = AssetStorge.Remote;

        public string filePath
        {
            get { return file; }
        }

        public override AssetType type { get { return AssetType.Bundle; } }

        public override bool available
        {
            // Uses UnityEngine.Object's bool conversion, so this is false both when no bundle is
            // set and when the native bundle has been destroyed.
            get { return nativeBundle; }
        }

        public bool keepForever { get; set; }

        #region nativeBundle & urlPath

        public UnityEngine.AssetBundle nativeBundle { get; private set; }

        public string fileURL
        {
            // The storage kind picks the root directory, and the relative file path is appended to
            // it.
            get { return GetRootDirectory(storge) + file; }
        }
        #endregion


        /// <summary>
        /// 资源引用 +1
        /// </summary>
        public void Use()
        {
            _referenceCount++;
        }

        /// <summary>
        /// 资源引用 -1
        /// </summary>
        public void Release()
        {
            _referenceCount--;
            // An unbalanced Release is logged and clamped to zero rather than going negative; the
            // unload attempt still runs afterwards.
            if (_referenceCount < 0)
            {
                GlobalLogger.Error(string.Format("{0} using is negtive {1}", name, _referenceCount));
                _referenceCount = 0;
            }
            UnloadAsset();
        }


        public long version { get; set; }
        public long fileSize { get; set; }
        public HashCode hashCode { get; set; }

        public void AddListener(Action<Asset_Bundle, LoadStatus> loadedAction)
        {
            _eventHandler.AddListener(loadedAction);
        }

        public void RemoveListener(Action<Asset_Bundle, LoadStatus> loadedAction)
        {
            _eventHandler.RemoveListener(loadedAction);
        }

        /// <summary>
        /// Resolves dependency names to bundles once and caches the result. Names missing from the
        /// bundle sheet, or naming this bundle itself, are logged and skipped. Example: of three
        /// names, if one is missing, two bundles are copied out of the three-slot scratch array; if
        /// none resolve, the shared empty buffer is used.
        /// </summary>
        private void ensure_depends()
        {
            // The empty case is also cached as a non-null array, so resolution is never repeated.
            if (_depends != null)
            {
                return;
            }
            if (dependencies.Length == 0)
            {
                _depends = ZeroBuffer<Asset_Bundle>.Buffer;
                return;
            }
            var p = new Asset_Bundle[dependencies.Length];
            var sheet = db.Sheet(AssetType.Bundle);
            var writh = 0;
            for (var j = 0; j < p.Length; j++)
            {
                var ab = sheet.SelectOne<Asset_Bundle>(dependencies[j]);
                if (ab == null)
                {
                    GlobalLogger.Error(string.Format("AssetBundle {0} not packin", dependencies[j]));
                    continue;
                }
                if (ab == this)
                {
                    GlobalLogger.Error(string.Format("AssetBundle {0} using self", dependencies[j]));
                    continue;
                }
                p[writh++] = ab;
            }
            if (writh == 0)
            {
                p = ZeroBuffer<Asset_Bundle>.Buffer;
            }
            else
                if (p.Length != writh)
            {
                var buffer = new Asset_Bundle[writh];
                Array.Copy(p, buffer, writh);
                p = buffer;
            }
            _depends = p;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        public void Load()
        {
            Load(false);
        }

        /// <summary>
        /// Only sets the state; Load then treats the bundle as in progress and issues no request of
        /// its own.
        /// </summary>
        public void StartLoading()
        {
            _status = Status.Loading;
        }

        public void Load(bool startImmediatorly)
        {
            // Only a call from Nothing issues a request. Calls while waiting or loading are
            // ignored and are answered later by on_bundle_loaded, and calls after a finished load
            // replay the result to the listeners at once.
            switch (_status)
            {
                case Status.Nothing:
                    _status = Status.Wait;
                    // Paired with RemoveLoading at the start of on_bundle_loaded.
                    AddLoading(this);
                    var req = new Req_AssetBundle()
                    {
                        url = fileURL,
                        mode = LoadMode.Read,
                        version = (int)version,
                        source = this,
                        fileSize = fileSize
                    };
                    AssetDB.loader.Load<UnityEngine.AssetBundle>(req, on_bundle_loaded, startImmediatorly);
                    break;
                case Status.Error:
                    _eventHandler.Invoke(this, LoadStatus.Error);
                    break;
                case Status.Loaded:
                    _eventHandler.Invoke(this, LoadStatus.Complete);
                    break;
                case Status.Wait:
                case Status.Loading:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void on_bundle_loaded(LoadStatus status, UnityEngine.AssetBundle ab)
        {
            // The loading entry is removed whatever the outcome, even when the status is
            // unexpected and the method throws.
            RemoveLoading(this);
            switch (status)
            {
                case LoadStatus.Complete:
                    _status = Status.Loaded;
                    nativeBundle = ab;
                    break;
                case LoadStatus.Error:
                    _status = Status.Error;
                    break;
                default:

                    // Any status other than Complete or Error throws before the listeners are
                    // invoked.
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
            _eventHandler.Invoke(this, status);
        }

        /// <summary>
        /// 从文件中读取
        /// </summary>
        public void Read()
        {
            // Only Loading is refused here; a bundle in Wait can still be read synchronously.
            if (_status == Status.Loading)
            {
                GlobalLogger.Error(string.Format("try read loading ab {0}", name));
                return;
            }
            // Remote bundles have no local file for LoadFromFile, so reading one throws.
            if (storge == AssetStorge.Remote)
            {
                throw new Exception(string.Format("try read remote asset {0}", filePath));
            }
            // When a native bundle is already present, nothing is loaded and no event is raised.
            if (!nativeBundle)
            {
                nativeBundle = UnityEngine.AssetBundle.LoadFromFile(fileURL);
                if (!nativeBundle)
                {
                    _status = Status.Error;
                    _eventHandler.Invoke(this, LoadStatus.Error);
                    return;
                }
                _status = Status.Loaded;
                _eventHandler.Invoke(this, LoadStatus.Complete);
            }
        }

        /// <summary>
        /// 被释放
        /// </summary>
        private void UnloadAsset()
        {
            // Unloads only when the bundle is not kept forever and no references remain.
            // Unload(true) also destroys the objects already loaded from the bundle.
            if (keepForever)
            {
                return;
            }
            if (_referenceCount != 0)
            {
                return;
            }
            if (nativeBundle)
            {
                nativeBundle.Unload(true);
            }
            nativeBundle = null;
            // Loaded goes back to Nothing so a later Load issues a fresh request. A release during
            // a pending request is logged and the state is left alone, so the callback still
            // arrives.
            switch (_status)
            {
                case Status.Wait:
                case Status.Loading:
                    GlobalLogger.Error("release unloading bundle:" + name);
                    break;
                case Status.Loaded:
                    _status = Status.Nothing;
                    break;
                case Status.Nothing:
                case Status.Error:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds the direct dependencies first and then this bundle; dependencies of dependencies
        /// are not followed.
        /// </summary>
        public void FindRelatedBundleData(ICollection<Asset_Bundle> to)
        {
            ensure_depends();
            for (var i = 0; i < _depends.Length; i++)
            {
                to.Add(_depends[i]);
            }
            to.Add(this);
        }

        /// <summary>
        /// Takes over another instance's native bundle, keep flag, reference count and load state.
        /// A null previous bundle leaves this one unchanged, and the dependency cache is not
        /// copied.
        /// </summary>
        internal void CopyFrom(Asset_Bundle previousBundle)
        {
            if (previousBundle == null)
            {
                return;
            }
            nativeBundle = previousBundle.nativeBundle;
            keepForever = previousBundle.keepForever;
            _referenceCount = previousBundle._referenceCount;
            _status = previousBundle._status;
        }

        public long installVersion { get; private set; }

        public string[] dependencies=new string[0];

        /// <summary>
        /// Reads the fields in the same order WriteBytes writes them after its leading type int.
        /// </summary>
        public override void ReadBytes(AssetReadContext ctx)
        {
            var ba = ctx.ba;
            var stringPool = ctx.stringPool;
            version = ba.ReadLong();
            // Snapshot of the version as read; version has a public setter, while installVersion
            // keeps the stored value.
            installVersion = version;
            hashCode = ctx.ba.ReadHash();
            fileSize = ba.ReadLong();
            storge = (AssetStorge)ctx.ba.ReadInt();
            file = ByteArrayTools.ReadString(ba, stringPool);
            var depcount = ba.ReadInt();
            // A zero count uses the shared empty buffer instead of allocating.
            if (depcount == 0)
            {
                dependencies = ZeroBuffer<string>.Buffer;
                return;
            }
            dependencies = new string[depcount];
            for (int i = 0, imax = dependencies.Length; i < imax; i++)
            {
                dependencies[i] = ByteArrayTools.ReadString(ba, stringPool);
            }
        }

        public override void WriteBytes(AssetWriteContext ctx)
        {
            // The record is built in its own buffer and appended to the context as a single block.
            using (var ba = new ByteArray())
            {
                ba.WriteInt((int)type);
                ba.WriteLong(version);
                ba.WriteHash(hashCode);
                ba.WriteLong(fileSize);
                ba.WriteInt((int)storge);
                ByteArrayTools.WriteString(ba, file, ctx.stringPool);
                ba.WriteInt(dependencies.Length);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    ByteArrayTools.WriteString(ba, dependencies[i], ctx.stringPool);
                }
                ctx.ba.WriteByteArray(ba);
            }
        }
    }
}
