using System.Diagnostics;
using System.IO;
using System.Threading;
using global::game.entry;
using global::pure.assetdb;
using global::pure.behavior;
using global::pure.stateMachine.machine;
using global::pure.utils.fileTools;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// Steps of a login machine (LoginAct_*), updated once a frame by the machine as the game does.
	[Collection("UnityPlayerLoop")]
	public class LoginStepTests : WorkerRoom
	{
		[Fact]
		public void Init_mediator_with_a_panel_tree_the_catalogue_lacks_ends_the_step()
		{
			new AssetDB().MakeCurrent();
			var step = new LoginAct_InitMediator { file = "Assets/Res/Data/Output/Tree/Login.bytes" };
			var input = new CpxInput { workData = new BtWorkData(1) };
			var output = new CpxOutput();

			// the panel tree is looked up on a worker; the machine keeps updating the step meanwhile
			var status = step.Update(input, output);
			for (var clock = Stopwatch.StartNew(); status == BehaviorStatus.Running && clock.ElapsedMilliseconds < 5000;)
			{
				Thread.Sleep(10);
				PlayerLoopStandIn.Step();
				status = step.Update(input, output);
			}

			Assert.NotEqual(BehaviorStatus.Running, status);
		}

		// A fresh install copies its stream bundles to the cache: the stream catalogue and its
		// version are written there, each to its own file, and read back.
		[Fact]
		public void Copied_bundles_leave_the_catalogue_and_its_version_in_the_cache()
		{
			var (stream, persistent) = (Application.streamingAssetsPath, Application.persistentDataPath);
			var (cache, persist) = (VersionGroup.GetCache(AssetStorge.Stream), VersionGroup.GetCache(AssetStorge.Persist));
			var kept = (cache.db, cache.ver, persist.ver);
			Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			try
			{
				File.WriteAllBytes(Application.streamingAssetsPath + "/ui.ab", new byte[] { 1, 2, 3 });
				FileTools.Start();
				var ver = new VersionData();
				ver.Read(new byte[] { 5, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 1, 0 });
				cache.ver = ver;
				cache.db = new AssetDB { versionCode = 9 };

				var step = new LoginAct_CopyBundle();
				var input = new CpxInput { workData = new BtWorkData(1), entity = new GameEntity() };
				var output = new CpxOutput();
				var status = step.Update(input, output);
				for (var clock = Stopwatch.StartNew(); status == BehaviorStatus.Running && clock.ElapsedMilliseconds < 5000;)
				{
					Thread.Sleep(10);
					PlayerLoopStandIn.Step();
					status = step.Update(input, output);
				}

				Assert.Equal(BehaviorStatus.Success, status);
				var db = new AssetDB();
				db.Read(File.ReadAllBytes(AssetDB.cacheFile));
				Assert.Equal(9, db.versionCode);
				Assert.Equal(ver.ToBuffer(), File.ReadAllBytes(AssetDB.cacheVersionFile));
			}
			finally
			{
				Directory.Delete(Application.streamingAssetsPath, true);
				Directory.Delete(Application.persistentDataPath, true);
				(Application.streamingAssetsPath, Application.persistentDataPath) = (stream, persistent);
				(cache.db, cache.ver, persist.ver) = kept;
			}
		}
	}
}
