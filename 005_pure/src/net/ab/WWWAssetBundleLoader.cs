/*
 * Downloads an AssetBundle through UnityWebRequest for a RequestWWW, reporting clamped progress
 * and passing the finished request to Complete. On failure it sets error and logs the message;
 * fatal is false.
 */
namespace pure.net.ab
{
	using http;
	using System;
	using System.Collections;
	using assetdb;
	using utils.debug;
	using UnityEngine;
	using UnityEngine.Networking;

	class WWWAssetBundleLoader : ILoadRunner
	{
		RequestWWW<AssetBundle> _req;

		public bool error { get; private set; }
		public bool fatal { get { return false; } }
		public long byteLoaded { get; private set; }

		public long byteTotal { get;  }
		
		internal WWWAssetBundleLoader(RequestWWW<AssetBundle> req)
		{
			_req = req;
			this.byteTotal = _req.fileSize;
		}

		public IEnumerator Start()
		{
			using (var web = UnityWebRequestAssetBundle.GetAssetBundle(_req.url))
			{
				var r = web.SendWebRequest();
				while (r.isDone == false)
				{
					// Progress is clamped to 0..1 before scaling, so 0.25 of 4000 bytes gives
					// 1000.
					float a = System.Math.Max(0f, System.Math.Min(1.0f, r.progress));
					byteLoaded = (long)(a * _req.fileSize);
					yield return null;
				}
				if (web.result != UnityWebRequest.Result.Success)
				{
					error = true;
					GlobalLogger.Log($"wwww Error url ={_req.url}, message = {web.error}");
				}
				else
				{
					error = false;
					// Complete runs inside the using block, so the request reads the bundle before
					// the web request is disposed.
					_req.Complete(web);
				}
			}
		}

		public void Dispose()
		{
		}
	}
}
