using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.hit;
using game.ai.firefx.io;
using game.ai.machine.vo;
using game.ai.runner;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.input;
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

		// A hold-key node takes the attack area while the fire key is held; the effect is torn
		// down before the key is let go, and the attack area is free again.
		[Fact]
		public void HoldKeyStoppedWhileHeldUnlocksTheAttackArea()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new FireFxAct_HoldKey { hierarchyId = 1, slot = 1 } });
			var host = new NativeEntity { entityType = EntityType.Player };
			host.operation.Set(OperationCode.Fire, new OperationVO { opcode = OperationCode.Fire, io = IOAction.Down, slot = 1 });
			var runner = new FxFireRunner(host, root);
			runner.Tick(1);
			runner.Tick(1.05);
			Assert.True(host.attackCollection.locked);
			runner.Dispose();
			Assert.False(host.attackCollection.locked);
		}
	}
}
