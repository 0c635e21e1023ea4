// Stand-in for the game's game server (the TCP peer of pure.net.socket.LuaServer): a listener on
// 127.0.0.1 with a free port that echoes frames. No game rules.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace stubs.server
{
	/// <summary>
	/// Reads frames (length as int, the bytes after it; code as ushort; requestKey as int; payload;
	/// big-endian) and answers each with a frame of the same code and requestKey carrying the
	/// payload it received.
	/// </summary>
	public sealed class GameServer : IDisposable
	{
		readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

		/// <summary>"127.0.0.1:port", as the config answer gives it.</summary>
		public string address { get; }
		public Action<string> log = Console.WriteLine;

		public GameServer()
		{
			_listener.Start();
			address = "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;
			new Thread(serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		void serve()
		{
			while (true)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				new Thread(() => echo(client)) { IsBackground = true, Name = "GameServer client" }.Start();
			}
		}

		void echo(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var head = new byte[4];
				try
				{
					while (true)
					{
						stream.ReadExactly(head);
						var frame = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
						stream.ReadExactly(frame);
						log?.Invoke($"[game server] code {BinaryPrimitives.ReadUInt16BigEndian(frame)} requestKey {BinaryPrimitives.ReadInt32BigEndian(frame.AsSpan(2))}, {frame.Length - 6} bytes");
						stream.Write(head);
						stream.Write(frame);
					}
				}
				catch (System.IO.EndOfStreamException) { }
				catch (System.IO.IOException) { }
			}
		}

		public void Dispose()
		{
			_listener.Stop();
		}
	}
}
