// Stand-in for the game's remote site (config and hot-update server): a small HTTP server bound to
// 127.0.0.1 on a free port. It answers the config request and serves the site's files.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace stubs.server
{
	/// <summary>
	/// GET or POST /config (any query) answers the JSON object of config.json in the site folder,
	/// "{site}" in its values replaced by this server's root URL and "{game}" by the game server's
	/// address; any other path answers the file at that path under the site folder, or 404.
	/// </summary>
	public sealed class LocalServer : IDisposable
	{
		readonly HttpListener _listener = new HttpListener();
		readonly string _site;
		readonly string _config;
		readonly Thread _thread;

		public string url { get; }
		public string configUrl => url + "config";
		public Action<string> log = Console.WriteLine;

		/// <param name="game">the game server's address (GameServer.address)</param>
		/// <param name="without">config keys left out of the answer</param>
		public LocalServer(string site, string game, params string[] without)
		{
			_site = Path.GetFullPath(site).TrimEnd(Path.DirectorySeparatorChar);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = $"http://127.0.0.1:{port}/";
			var config = JsonNode.Parse(File.ReadAllText(Path.Combine(_site, "config.json"))).AsObject();
			foreach (var key in without)
				config.Remove(key);
			_config = config.ToJsonString().Replace("{site}", url.TrimEnd('/')).Replace("{game}", game);
			_listener.Prefixes.Add(url);
			_listener.Start();
			_thread = new Thread(serve) { IsBackground = true, Name = "LocalServer" };
			_thread.Start();
		}

		void serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = _listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				try { answer(ctx); }
				catch (Exception e) { log?.Invoke("[server] " + e.Message); }
			}
		}

		void answer(HttpListenerContext ctx)
		{
			var path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
			byte[] body = null;
			if (path == "config")
			{
				body = System.Text.Encoding.UTF8.GetBytes(_config);
				ctx.Response.ContentType = "application/json";
			}
			else
			{
				var file = Path.GetFullPath(Path.Combine(_site, path));
				if (file.StartsWith(_site + Path.DirectorySeparatorChar) && File.Exists(file))
					body = File.ReadAllBytes(file);
			}
			ctx.Response.StatusCode = body == null ? 404 : 200;
			log?.Invoke($"[server] {ctx.Request.HttpMethod} /{path} {ctx.Response.StatusCode}");
			if (body != null)
			{
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
			}
			ctx.Response.Close();
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
