/*
 * Loads one AssetBundle for a Req_AssetBundle. A bundle the asset already holds is returned at
 * once; otherwise a remote asset may be downloaded first, then the file is opened asynchronously,
 * with synchronous file and stream loads as fallbacks. Success goes to CompleteHandler and failure
 * to HandleError, and fatal is always true.
 */
namespace pure.net.ab
{
	using System.Collections;
	using UnityEngine;
	using http;
	using utils.debug;
	using assetdb;
	using lua;

	class BundleLoader : ILoadRunner 
	{
		readonly Req_AssetBundle _req;
		readonly Asset_Bundle _asset;
		AssetBundle _bundle;

		public bool error { get; private set; }
		public bool fatal { get { return true; } }
		public long byteLoaded { get; private set; }
		public long byteTotal { get; }

		internal BundleLoader(Req_AssetBundle req)
		{
			_req = req;
			_asset = req.source;
			this.byteTotal = _req.fileSize;
		}
		IEnumerator ILoadRunner.Start()
		{
			// Uses Unity's object truth test, so a destroyed bundle counts as absent.
			if(_asset.nativeBundle)
			{
				_req.CompleteHandler(_asset.nativeBundle);
				yield break;
			}
			_asset.StartLoading();
			var e = load_remote();
			while(e.MoveNext()) yield return null;

			// Local loading runs even after a failed download; the error check below then unloads
			// any bundle it produced.
			e = load_local();
			while (e.MoveNext()) yield return null;

			if(error)
			{
				if (_bundle) { _bundle.Unload(true); _bundle = null; }
				_req.HandleError();
				yield break;
			}
			if(_bundle != null && _bundle)
			{
				_req.CompleteHandler(_bundle);
			}
			else
			{
				error = true;
				_req.HandleError();
			}
		}

		IEnumerator load_remote()
		{
			if (AssetUtils.hotloadAsset == false) yield break;

			if(_asset.storge != AssetStorge.Remote)
			{
				yield break;
			}
			// The download happens only when hot loading is on and the asset is stored remotely.
			// It is tried up to three times and stops at the first success, leaving error set from
			// the last attempt.
			for(int i = 0; i < 3; ++i)
			{
				var req = new Req_AssetFile(_asset, _asset.db);
				var loader = req.storage == null ? new HttpAsset(req).AppendVesion() : req.storage.GetAsset(req);
				var e = loader.Start();
				while(e.MoveNext()) yield return null;
				error = loader.error;
				if (!error) yield break;
			}
		}

		IEnumerator load_local()
		{
			// Progress is the async request's fraction scaled to the expected size, so 0.5 of 2000
			// bytes reports 1000.
			var req = UnityEngine.AssetBundle.LoadFromFileAsync(_req.url);
			while(req.isDone == false)
			{
				byteLoaded = (long)(req.progress * this.byteTotal);
				yield return null;
			}
			this._bundle = req.assetBundle;
			if (this._bundle) yield break;
			// When the file is missing, the method ends with no bundle, and Start then reports an
			// error.
			if (check_readable() == false) //文件不存在
			{
				yield break;
			}

			GlobalLogger.Error($"AssetBundle.LoadFromFileAsync {_req.url} fail");

			try_read_file();
			try_read_stream();
		}

		void print_error(string prefix)
		{
			using (var f = new System.IO.FileStream(_asset.fileURL, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				f.Seek(0, System.IO.SeekOrigin.Begin);
				GlobalLogger.Error($"{prefix} {_asset.fileURL} fail, file size: {f.Length}");
			}
		}

		/// <summary>
		/// Both fallbacks apply only to persisted files, and each is skipped once a bundle is
		/// loaded.
		/// </summary>
		void try_read_file()
		{
			if (this._bundle) return;
			if (_asset.storge != AssetStorge.Persist) return;

			this._bundle = AssetBundle.LoadFromFile(_asset.fileURL);
			if (this._bundle == null)
			{
				print_error("LoadFromFile");
			}
		}
		void try_read_stream()
		{
			if (this._bundle) return;
			if (_asset.storge != AssetStorge.Persist) return;

			// The stream stays open while the bundle is in use; it is only closed when loading fails.
			var fileStream = new System.IO.FileStream(_asset.fileURL, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			{
				this._bundle = AssetBundle.LoadFromStream(fileStream);
			}

			if (this._bundle == null)
			{
				fileStream.Dispose();
				print_error("LoadFromStream");
			}
		}

		bool check_readable()
		{
			bool b = System.IO.File.Exists(_asset.fileURL);
			if (b == false)
			{
				GlobalLogger.Error($"{_asset.fileURL} not exist");
			}
			return b;
		}

		void System.IDisposable.Dispose()
		{
        }
    }
}
