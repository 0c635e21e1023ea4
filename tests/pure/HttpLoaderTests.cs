using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using global::pure.net.http;
using global::pure.utils.json;
using global::pure.utils.task;
using Xunit;
using HashCode = global::pure.utils.mathTools.HashCode;

namespace tests.pure
{
	public class HttpLoaderTests : IDisposable
	{
		// ThreadSystem caps the process's thread pool at 2 threads (the loaders run on its own
		// workers); the test runner blocks pool threads, and the HTTP client and server need some.
		readonly int _workers, _io;

		public HttpLoaderTests()
		{
			// as in the player, the main-thread context is current when the game first runs
			UnityEngine.PlayerLoopStandIn.Reset();
			RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
			ThreadPool.GetMaxThreads(out _workers, out _io);
			ThreadPool.SetMaxThreads(16, 16);
		}

		public void Dispose() => ThreadPool.SetMaxThreads(_workers, _io);

		// A server on 127.0.0.1 that answers every request with answer(request body).
		static HttpListener serve(Func<byte[], byte[]> answer, out string url)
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
						var body = new MemoryStream();
						ctx.Request.InputStream.CopyTo(body);
						var a = answer(body.ToArray());
						ctx.Response.ContentLength64 = a.Length;
						ctx.Response.OutputStream.Write(a);
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return listener;
		}

		[Fact]
		public void DownloadWithWrongBytesFailsOnTheRetryToo()
		{
			using var server = serve(_ => Encoding.UTF8.GetBytes("bad!"), out var url);
			var dir = Directory.CreateTempSubdirectory().FullName;
			HashCode hash = MD5.HashData(Encoding.UTF8.GetBytes("good"));
			var loader = new FileLoader_Http { url = url + "f.bin", hash = hash, path = Path.Combine(dir, "f.bin"), byteTotal = 4 };
			var finished = new ManualResetEventSlim();
			((IRemoteFileLoader)loader).RetryCount(2);
			loader.SetProgress((n, done) => { if (done) finished.Set(); });
			loader.Load();

			Assert.True(finished.Wait(10000));
			Assert.Equal(-1, loader.errno);
			Assert.False(File.Exists(loader.path));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PostedFormEscapesEachKeyAndValue()
		{
			using var server = serve(body => body, out var url);
			var req = new Req_String { url = url, method = HttpMethod.Post, formType = FormType.WWW, form = new JsonObject { { "a", "1" }, { "b", "x&y=z" } } };
			var run = req.CreateRunner().Start();
			for (int i = 0; i < 1000 && run.MoveNext(); i++)
				Thread.Sleep(10);

			Assert.Equal("a=1&b=x%26y%3Dz", req.asset);
		}
	}
}
