using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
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
	public class AssetDownloadTests : IDisposable
	{
		// ThreadSystem caps the process's thread pool at 2 threads; the HTTP client needs some more.
		readonly int _workers, _io;
		readonly string _persistent = Application.persistentDataPath;
		readonly bool _hotload = AssetUtils.hotloadAsset;

		public AssetDownloadTests()
		{
			PlayerLoopStandIn.Reset();
			RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
			ThreadPool.GetMaxThreads(out _workers, out _io);
			ThreadPool.SetMaxThreads(16, 16);
		}

		public void Dispose()
		{
			ThreadPool.SetMaxThreads(_workers, _io);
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

		// A site on 127.0.0.1 that has no file at all: every request gets 404.
		static HttpListener empty_site(out string url)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						var ctx = listener.GetContext();
						ctx.Response.StatusCode = 404;
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return listener;
		}

		[Fact]
		public void A_failed_bundle_ver_download_keeps_the_installed_catalogue()
		{
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			var installed = new AssetDB().MakeCurrent();
			using var site = empty_site(out var url);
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
