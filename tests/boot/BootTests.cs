using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using pure.utils.json;
using Xunit;

namespace tests.boot
{
	// The start as `dotnet run --project example` runs it, in a process of its own: a player holds one
	// game per process (the game keeps its frame driver, thread pool and caches in statics).
	public class BootTests
	{
		// Runs the built example with the given arguments; the persistent folder is the run's own.
		static (string output, string errors, int code, string persistent) Start(string args)
		{
			var example = Path.Combine(Path.GetDirectoryName(Boot.dataFolder.TrimEnd('/')), "example.dll");
			var start = new ProcessStartInfo("dotnet", $"\"{example}\"{args}") { RedirectStandardOutput = true, RedirectStandardError = true };
			string output, errors = null;
			using (var p = Process.Start(start))
			{
				// a thread of its own: ThreadSystem has capped the pool an async read would wait on
				var readErrors = new Thread(() => errors = p.StandardError.ReadToEnd());
				readErrors.Start();
				output = p.StandardOutput.ReadToEnd();
				readErrors.Join();
				p.WaitForExit();
				return (output, errors, p.ExitCode, output.Split('\n').First(l => l.StartsWith("[boot] data ")).Split(", persistent ")[1].Trim());
			}
		}

		[Fact]
		public void Start_on_a_fresh_install_takes_the_servers_assemblies_and_gets_ready()
		{
			var (output, _, code, persistent) = Start("");

			// No local record yet: the pre-login downloads every hot-update assembly the server lists
			// and records it; HotfixDll loads them from the cache, and the login runs through.
			var records = (JsonArray)Json.Parse(File.ReadAllText(Path.Combine(persistent, "cache", "assembly_record.ver")));
			Assert.Equal(new[] { "asm/hotfix/game.bytes", "asm/hotfix/hotfix.bytes" }, Enumerable.Range(0, records.Count).Select(i => (string)records[i]["id"]).OrderBy(s => s));
			for (int i = 0; i < records.Count; i++)
				Assert.True(File.Exists(Path.Combine(persistent, "cache", $"{(string)records[i]["id"]}.{(string)records[i]["hash"]}")));
			Assert.Contains("[boot] AssetUtils.systemReady", output);
			Assert.Equal(0, code);
			Directory.Delete(persistent, true);
		}

		[Fact]
		public void Start_in_Server_mode_without_GameServer_in_the_config_warns_and_gets_ready()
		{
			var (output, errors, code, persistent) = Start(" --without GameServer");
			Directory.Delete(persistent, true);

			// LuaManager.Start does not connect, says why, and the start goes on.
			Assert.Contains("Warning: [LuaServer] connect failed: no GameServer in the config", errors);
			Assert.Contains("[boot] AssetUtils.systemReady", output);
			Assert.Equal(0, code);
		}
	}
}
