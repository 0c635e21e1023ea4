using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using pure.sys;
using pure.utils.task;
using pure.utils.json;
using UnityEngine;
using Xunit;

namespace tests.boot
{
	// The start as the example runs it (example's Boot.Run: data folder, server stand-in, frames).
	[Collection("UnityPlayerLoop")]
	public class BootTests
	{
		[Fact]
		public void Start_on_a_fresh_install_takes_the_servers_assemblies()
		{
			PlayerLoopStandIn.Reset();
			var persistent = Path.Combine(Path.GetTempPath(), "boot_test_" + Guid.NewGuid().ToString("N"));
			// On a thread of its own, as the player's main thread. The game caps the .NET thread pool at
			// two threads (ThreadSystem); the test host lives on that pool, so the host takes its own back.
			var main = new Thread(() =>
			{
				ThreadPool.GetMaxThreads(out var workers, out var io);
				RuntimeHelpers.RunClassConstructor(typeof(ThreadSystem).TypeHandle);
				ThreadPool.SetMaxThreads(workers, io);
				Boot.Run(persistent);
			});
			main.Start();
			main.Join();

			// No local record yet: the pre-login downloads every hot-update assembly the server lists,
			// records it, and HotfixDll loads it from the cache.
			var records = (JsonArray)Json.Parse(File.ReadAllText(Path.Combine(persistent, "cache", "assembly_record.ver")));
			Assert.Equal(new[] { "asm/hotfix/game.bytes", "asm/hotfix/hotfix.bytes" }, Enumerable.Range(0, records.Count).Select(i => (string)records[i]["id"]).OrderBy(s => s));
			for (int i = 0; i < records.Count; i++)
				Assert.True(File.Exists(Path.Combine(persistent, "cache", $"{(string)records[i]["id"]}.{(string)records[i]["hash"]}")));
			Assert.True(HotfixDll.TryGet("hotfix", out _));
		}
	}
}
