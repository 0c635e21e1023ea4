using System.IO;
using System.Threading;
using global::game.asset;
using global::pure.assetdb;
using global::pure.net.http;
using global::pure.utils.json;
using global::pure.utils.task;
using global::pure.utils.task.interfaces;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// The update pass that LoginAct_LoadBundleFiles runs: the server's bundle.ver, then the compare,
	// the downloads and the new catalogue.
	[Collection("UnityPlayerLoop")]
	public class AssetDownloadTests : WorkerRoom
	{
		readonly string _persistent = Application.persistentDataPath;
		readonly bool _hotload = AssetUtils.hotloadAsset;

		public override void Dispose()
		{
			base.Dispose();
			Application.persistentDataPath = _persistent;
			AssetUtils.hotloadAsset = _hotload;
		}

		// The loader bar the login panel gives; this one shows nothing.
		sealed class Bar : IProgressBar
		{
			public void Start(IProgressable unit) { }
			public void Add(IProgressable unit) { }
			public void Remove(IProgressable unit) { }
			public void Error(IProgressable unit) { }
			public void Error(string message) { }
			public void Update() { }
			public bool visible { get; set; }
			public void SetPhase(int phase) { }
			public void Clear() { }
			public void Dispose() { }
		}

		[Fact]
		public void A_failed_bundle_ver_download_keeps_the_installed_catalogue()
		{
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			var installed = new AssetDB().MakeCurrent();
			using var site = TestSite.Serve(null, out var url);
			RemoteAssetSite.ParseConfigInfo(Json.Parse($"{{\"ResourceURL\":\"{url}\"}}"));

			var download = new AssetDownload(new Bar());
			var e = download.Start();
			for (var frames = 0; e.MoveNext() && frames < 2000; frames++)
			{
				// the game's ticker steps the load units' coroutines each frame
				Thread.Sleep(5);
				PlayerLoopStandIn.Step();
				CoroutineTask.Update();
			}

			Assert.True(download.isDone);
			Assert.Same(installed, AssetDB.instance);
			Assert.False(File.Exists(AssetDB.cacheFile));
			Assert.True(download.error);
			Directory.Delete(Application.persistentDataPath, true);
		}
	}
}
