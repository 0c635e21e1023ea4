// Tests of the xLua stand-in (stubs/xlua) joined with the project's code: Lua calling the project's
// C# and the project's C# calling Lua, on a real Lua state.
using System.Collections.Generic;
using System.Text;
using pure.lua;
using pure.ticker;
using pure.utils.events.simple;
using UnityEngine;
using XLua;
using Xunit;

namespace tests.xlua
{
	public class LuaEnvTests : System.IDisposable
	{
		readonly LuaEnv env = new LuaEnv();

		public void Dispose()
		{
			env.Dispose();
		}

		[Fact]
		public void LuaCallsProjectStaticMethodAndCSharpReadsTheValue()
		{
			double old = SystemTime.bias;
			try
			{
				double back = env.DoString<double>("CS.pure.ticker.SystemTime.SetBias(12.5) return CS.pure.ticker.SystemTime.bias");
				Assert.Equal(12.5, SystemTime.bias);
				Assert.Equal(12.5, back);
			}
			finally
			{
				SystemTime.SetBias(old);
			}
		}

		[Fact]
		public void LuaFunctionAddedToProjectEventIsCalledAndRemovedAgain()
		{
			var ev = new SimpleEvent<int>();
			env.Global.Set("ev", ev);
			env.DoString("sum = 0; f = function(n) sum = sum + n end; ev:AddListener(f); ev:AddListener(f)");
			ev.Invoke(4);
			Assert.Equal(4, env.Global.Get<int>("sum"));
			env.DoString("ev:RemoveListener(f)");
			Assert.False(ev.HasListener());
		}

		[Fact]
		public void LuaPrintGoesThroughTheProjectLogger()
		{
			var logs = new List<string>();
			Application.LogCallback onLog = (msg, trace, type) => logs.Add(msg);
			var old = StaticLuaCallbacks.logger;
			StaticLuaCallbacks.logger = new LuaLogger();
			Application.logMessageReceived += onLog;
			try
			{
				env.DoString("print('hp', 3, nil)");
			}
			finally
			{
				Application.logMessageReceived -= onLog;
				StaticLuaCallbacks.logger = old;
			}
			Assert.Contains("[lua] hp\t3\tnil", logs);
		}

		[Fact]
		public void LuaManagerRequiresAModuleAndCSharpReadsItsFieldsAndCallsItsFunction()
		{
			LuaManager.Init();
			LuaManager.luaState.AddLoader((ref string path) =>
				path == "xlua_test_cfg" ? Encoding.UTF8.GetBytes("return { hp = 42, add = function(a, b) return a + b end }") : null);
			Assert.True(LuaManager.TryGetValue("xlua_test_cfg.lua", "hp", out int hp));
			Assert.Equal(42, hp);
			var add = LuaManager.Require<LuaTable>("xlua_test_cfg").Get<LuaFunction>("add");
			Assert.Equal(5, add.Func<int, int, int>(2, 3));
		}

		[Fact]
		public void ErrorsCrossBetweenLuaAndCSharp()
		{
			// a bad call into C# is a Lua error that Lua code can catch
			var ok = env.DoString("return pcall(function() return CS.pure.ticker.SystemTime.SetBias('x') end)");
			Assert.Equal(false, ok[0]);
			Assert.Contains("invalid arguments", (string)ok[1]);
			// an uncaught Lua error reaches C# as a LuaException, and the state stays usable
			var e = Assert.Throws<LuaException>(() => env.DoString("error('boom')"));
			Assert.Contains("boom", e.Message);
			Assert.Equal(3L, env.DoString("return 1 + 2")[0]);
		}
	}
}
