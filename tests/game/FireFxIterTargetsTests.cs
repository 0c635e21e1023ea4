using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.hit;
using game.ai.runner;
using pure.database.structure.tree;
using pure.lua;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class FireFxIterTargetsTests
	{
		// A fire-fx tree whose only node hits the new targets in Keep mode: it goes on running to hit
		// the targets of later ticks, so the tree does not end.
		[Fact]
		public void KeepModeGoesOnRunning()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new FireFxHit_IterTargets { hierarchyId = 1, mode = FireFxHit_IterTargets.Mode.Keep } });
			var host = new NativeEntity();
			host.MoveTo(new Vector3(10, 0, 5));
			var runner = new FxFireRunner(host, root);
			runner.Tick(1);
			runner.Tick(1.05);
			Assert.False(runner.Done);
			runner.Dispose();
		}
	}
}
