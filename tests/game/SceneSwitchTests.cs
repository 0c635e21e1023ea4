/*
 * Checks two paths of SceneManager. A switch to a scene whose machine name is unknown throws and
 * leaves the same current scene object in place. Disposing the current scene with no Lua callback
 * still swaps it for a scene whose placeId is -1.
 */
using System.Collections.Generic;
using System.Reflection;
using game.mono.manager;
using pure.assetdb;
using pure.stateMachine.machine;
using XLua;
using Xunit;

namespace tests.game
{
	public class SceneSwitchTests
	{
		class unknown_machine : ISceneData
		{
			public long id { get; set; }
			public int placeId => 7;
			public int sceneType => 0;
			public string file => "scene_a.unity";
			public string extraFile => string.Empty;
			public string machine => "no_such_machine";
		}

		class known_machine : unknown_machine, ISceneData
		{
			/// <summary>
			/// Re-listing ISceneData on this class lets this explicit member take over machine for
			/// calls made through the interface. The manager therefore reads scene_a, while the
			/// inherited public property still returns no_such_machine.
			/// </summary>
			string ISceneData.machine => "scene_a";
		}

		[Fact]
		public void RejectedSwitchKeepsTheCurrentScene()
		{
			var before = SceneManager.current;
			Assert.ThrowsAny<System.Exception>(() => SceneManager.ChangeScene(new unknown_machine()));
			Assert.Same(before, SceneManager.current);
		}

		[Fact]
		public void DisposeCurrentWithoutACallbackStillEmptiesTheScene()
		{
			// the machine group as the catalogue's machine asset holds it once read
			var machines = new Asset_Machine { file = "machine/scene.bytes" };
			typeof(Asset_Machine).GetField("_controlMap", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(machines,
				new Dictionary<string, CpxController>
				{
					["scene_a"] = new CpxController { id = "scene_a", machines = new CpxMachine[0], parameters = new CpxParameter[0] },
					["scene_empty"] = new CpxController { id = "scene_empty", machines = new CpxMachine[0], parameters = new CpxParameter[0] },
				});
			var db = new AssetDB();
			db.Add(AssetType.Machine, machines);
			db.MakeCurrent();
			var scene = SceneManager.ChangeScene(new known_machine());

			// The null is cast so that the call binds to the overload taking a LuaFunction.
			SceneManager.DisposeCurrent((LuaFunction)null);
			Assert.NotSame(scene, SceneManager.current);
			Assert.Equal(-1, SceneManager.current.placeId);
		}
	}
}
