// LuaServer, the game's link to its game server, against the game-server stand-in (stubs/server),
// handing what arrives to a Lua proxy_center on LuaManager's Lua state.
using System.Collections.Generic;
using System.Text;
using System.Threading;
using pure.lua;
using pure.net.socket;
using stubs.server;
using XLua;
using XLua.CSObjectWrap;
using Xunit;

namespace tests.pure
{
	public class LuaServerTests
	{
		[Fact]
		public void Queued_messages_come_back_through_parse_and_Close_reaches_Lua()
		{
			using var game = new GameServer { log = null };
			LuaManager.Init();
			// Registers the bridge so that a Lua table can be handed to C# as LuaServer.IParser.
			LuaManager.luaState.translator.AddInterfaceBridgeCreator(typeof(LuaServer.IParser), purenetsocketLuaServerIParserBridge.__Create);
			// These modules are served from memory. proxy_center appends setConnected values as
			// strings and parsed frames as byte arrays to a single ordered list, got.
			var lua = new Dictionary<string, string>
			{
				["xserver"] = "return {}",
				["proxy_center"] = "local got = {} return { got = got, setConnected = function(_, v) got[#got + 1] = tostring(v) end, parse = function(_, d) got[#got + 1] = d end }",
			};
			LuaManager.luaState.AddLoader((ref string path) => lua.TryGetValue(path, out var chunk) ? Encoding.UTF8.GetBytes(chunk) : null);
			LuaServer.Init();
			var got = LuaManager.Require<LuaTable>("proxy_center").Get<LuaTable>("got");

			// These sends happen before Connect. Only two frames come back: the one sent with true
			// arrives first, and the earlier message with the same code 1 never reaches parse.
			LuaServer.Send(1, 7, new byte[] { 10 }, false);
			LuaServer.Send(2, 8, new byte[] { 20 }, false);
			LuaServer.Send(1, 9, new byte[] { 30 }, true);
			LuaServer.Connect("127.0.0.1", int.Parse(game.address.Split(':')[1]));
			// Tick hands what has arrived to Lua; the loop stops once three entries are in or
			// after about five seconds.
			for (int i = 0; i < 500 && got.Length < 3; i++, Thread.Sleep(10))
				LuaServer.Tick(0);

			Assert.Equal("true", got.Get<int, string>(1));
			// parse gets each frame after its length: code, requestKey, payload, big-endian
			Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 9, 30 }, got.Get<int, byte[]>(2));
			Assert.Equal(new byte[] { 0, 2, 0, 0, 0, 8, 20 }, got.Get<int, byte[]>(3));
			LuaServer.Close();
			// One Tick after Close is needed before setConnected(false) reaches Lua as the fourth
			// and last entry.
			LuaServer.Tick(0);
			Assert.Equal("false", got.Get<int, string>(4));
			Assert.Equal(4, got.Length);
		}
	}
}
