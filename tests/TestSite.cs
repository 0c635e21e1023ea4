/*
 * Starts a local HTTP server for tests and serves it from a background thread; the caller disposes
 * the returned listener to stop it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace tests
{
	// A site on 127.0.0.1 with a free port that answers every request with answer(request body), or
	// with 404 where answer is null.
	static class TestSite
	{
		internal static HttpListener Serve(Func<byte[], byte[]> answer, out string url)
		{
			// Binding to port 0 lets the system choose a free port; the probe then releases it for
			// the HttpListener.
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
					// Stopping or disposing the listener makes GetContext throw, and the catch
					// ends the thread.
					while (true)
					{
						var ctx = listener.GetContext();
						var body = new MemoryStream();
						ctx.Request.InputStream.CopyTo(body);
						if (answer == null) ctx.Response.StatusCode = 404;
						else
						{
							var a = answer(body.ToArray());
							ctx.Response.ContentLength64 = a.Length;
							ctx.Response.OutputStream.Write(a);
						}
						ctx.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return listener;
		}
	}
}
