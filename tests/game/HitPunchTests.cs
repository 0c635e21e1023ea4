using game.ai.entity;
using game.ai.entity.handler.dnf;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.hit;
using game.ai.runner;
using pure.database.structure.tree;
using pure.lua;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class HitPunchTests
	{
		// A punch node run by a fire-fx tree that has no current target: it punches nothing and the
		// tree ends.
		[Fact]
		public void PunchWithoutATargetEndsTheTree()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new FireFxHit_HitPunch { hierarchyId = 1, powerSource = BuffPropertySource.Self,
				ground = PunchPower.Default, air = PunchPower.Default } });
			var host = new NativeEntity();
			host.MoveTo(new Vector3(10, 0, 5));
			var runner = new FxFireRunner(host, root);
			runner.Tick(1);
			Assert.True(runner.Done);
			runner.Dispose();
		}
	}
}
