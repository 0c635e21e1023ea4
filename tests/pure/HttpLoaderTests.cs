/*
 * Runs three pure.net.http loaders against local HTTP servers on the loopback address: a file
 * download whose bytes do not match the expected MD5, a POST with a WWW form, and a chunked reply
 * sent without a length. The file loader reports its end through its progress callback, which
 * releases a wait. The string requests are pumped by calling MoveNext on their runner with 10 ms
 * sleeps, until it ends or 1000 steps pass.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using global::pure.net.http;
using global::pure.utils.json;
using Xunit;
using HashCode = global::pure.utils.mathTools.HashCode;

namespace tests.pure
{
	public class HttpLoaderTests : WorkerRoom
	{
		[Fact]
		public void DownloadWithWrongBytesFailsOnTheRetryToo()
		{
			// Every request gets the four bytes "bad!", so the length matches byteTotal but the
			// MD5 does not.
			using var server = TestSite.Serve(_ => Encoding.UTF8.GetBytes("bad!"), out var url);
			var dir = Directory.CreateTempSubdirectory().FullName;
			// The expected hash is the MD5 of "good", converted implicitly from byte[] to pure's
			// HashCode.
			HashCode hash = MD5.HashData(Encoding.UTF8.GetBytes("good"));
			var loader = new FileLoader_Http { url = url + "f.bin", hash = hash, path = Path.Combine(dir, "f.bin"), byteTotal = 4 };
			var finished = new ManualResetEventSlim();
			((IRemoteFileLoader)loader).RetryCount(2);
			// The done flag releases the wait, and errno is only read after that.
			loader.SetProgress((n, done) => { if (done) finished.Set(); });
			loader.Load();

			Assert.True(finished.Wait(10000));
			// After the retries the loader reports errno -1 and leaves no file at its target path.
			Assert.Equal(-1, loader.errno);
			Assert.False(File.Exists(loader.path));
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PostedFormEscapesEachKeyAndValue()
		{
			// The server echoes the request body, so req.asset ends up holding the form exactly as
			// it was sent.
			using var server = TestSite.Serve(body => body, out var url);
			var req = new Req_String { url = url, method = HttpMethod.Post, formType = FormType.WWW, form = new JsonObject { { "a", "1" }, { "b", "x&y=z" } } };
			var run = req.CreateRunner().Start();
			for (int i = 0; i < 1000 && run.MoveNext(); i++)
				Thread.Sleep(10);

			// The & and = inside a value are percent-encoded (%26, %3D), so they cannot be read as
			// pair separators.
			Assert.Equal("a=1&b=x%26y%3Dz", req.asset);
		}

		[Fact]
		public void ChunkedAnswerWithoutLengthIsReadWhole()
		{
			// Port 0 lets the OS pick a free port, and the listener is stopped so HttpListener can
			// take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
			probe.Stop();
			using var server = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			server.GetContextAsync().ContinueWith(t =>
			{
				var res = t.Result.Response;
				// There is no ContentLength and two writes with a flush between them, so the
				// loader must read to the end of the stream.
				res.SendChunked = true;
				res.OutputStream.Write(Encoding.UTF8.GetBytes("hello "));
				res.OutputStream.Flush();
				res.OutputStream.Write(Encoding.UTF8.GetBytes("chunks"));
				res.Close();
			});
			var req = new Req_String { url = url, method = HttpMethod.Get };
			var run = req.CreateRunner().Start();
			for (int i = 0; i < 1000 && run.MoveNext(); i++)
				Thread.Sleep(10);

			Assert.Equal("hello chunks", req.asset);
		}
	}
}
