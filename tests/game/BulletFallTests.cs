using game.ai.entity;
using game.ai.firefx.bullet;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.interfaces;
using game.ai.runner;
using pure.database.structure.tree;
using pure.lua;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class BulletFallTests
	{
		// Keeps the bullet the emitter asks for, as PortraitSkill_Dll's FireCtrl does.
		class Runner : FxFireRunner
		{
			internal IBullet bullet;
			public Runner(IModelEntity host, FireFxRoot root) : base(host, root) { }
			public override IBullet CreateBullet(BulletEmitBase emit) => bullet = base.CreateBullet(emit);
		}

		// A fire-fx tree whose emitter fires from the host at the target 6 m along +x, the bullet
		// falling at speed 4: it leaves its fire point along +x and ends once 6 m are covered.
		[Fact]
		public void FallingBulletFliesFromItsFirePointToTheDestination()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var root = new FireFxRoot();
			var emit = new BulletEmitter_Normal { hierarchyId = 1, numParticle = 1, maxDistance = 20,
				startMode = BulletPositionMode.Host, destinyMode = BulletPositionMode.Target };
			emit.SetChildren(new TreeCore[] { new BulletAct_Fall { hierarchyId = 2, speed = 4 } });
			root.SetChildren(new TreeCore[] { emit });
			var host = new NativeEntity();
			host.MoveTo(new Vector3(10, 0, 5));
			var runner = new Runner(host, root) { targetPos = new Vector3(16, 0, 5) };
			runner.Tick(1);
			var bullet = runner.bullet;
			var prev = bullet.position;
			double t = 1;
			for (int i = 0; !((Bullet)bullet).Done && i < 100; i++)
			{
				bullet.Tick(t = 1 + i * 0.05);
				Assert.True(bullet.position.x >= prev.x && bullet.position.z == 5, bullet.position.ToString());
				prev = bullet.position;
			}
			// 6 m at 4/s: done on the first tick past 1.5 s, at most one tick's travel beyond 6 m
			Assert.InRange(t, 2.5, 2.6);
			Assert.InRange(bullet.position.x, 16f, 16.25f);
			bullet.Dispose();
		}
	}
}
