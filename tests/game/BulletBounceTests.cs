using game.ai.entity;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.interfaces;
using game.ai.runner;
using game.mono.data;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.lua;
using pure.stateMachine.interfaces;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class BulletBounceTests
	{
		// Entity data: active, and every other entity is an enemy.
		class Data : IAux_Data
		{
			IEntity _self;
			void IAuxiliary.SetEntity(IEntity entity) { _self = entity; }
			void IAuxiliary.Enter() { }
			void IAuxiliary.Exit() { }
			Relation IAux_Relation.GetRalationTo(IModelEntity target) => target == _self ? Relation.Self : Relation.Enemy;
			void IAux_Data.SetModeTime(ActionMode m, double time) { }
			double IAux_Data.GetModeTime(ActionMode m) => 0;
			bool IAux_Data.active => true;
			bool IAux_Data.canPush => true;
			bool IAux_Data.canHitFly => true;
			HitMode IAux_Data.hitMode => HitMode.None;
			AssistData IAux_Data.assist => null;
			float IAux_Data.dieAwayPossibility => 0;
			int IAux_Data.pathFindLoopAdd => 0;
		}

		// Counts the bullets the emitters ask for.
		class Runner : FxFireRunner
		{
			internal int bullets;
			public Runner(IModelEntity host, FireFxRoot root) : base(host, root) { }
			public override IBullet CreateBullet(BulletEmitBase emit) { bullets++; return base.CreateBullet(emit); }
		}

		static NativeEntity entity(Vector3 at)
		{
			var e = new NativeEntity { visible = true };
			e.Attach<Data>(new Data());
			e.MoveTo(at);
			return e;
		}

		// A bounce emitter with a delay of 0.1 s and one bullet a volley, an enemy 4 m away: after
		// the delay it fires one bullet at the enemy and the tree ends.
		[Fact]
		public void DelayedBounceEmitterFiresOneVolleyAndEnds()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new BulletEmitter_Bounce { hierarchyId = 1, numParticle = 1, time = 0.1f,
				countSource = BuffPropertySource.Self, maxBounce = 2, rangeSource = BuffPropertySource.Self, bounceRange = 10,
				searchRelation = Relation.Enemy, startMode = BulletPositionMode.Host } });
			var host = entity(new Vector3(10, 0, 5));
			var enemy = entity(new Vector3(14, 0, 5));
			var runner = new Runner(host, root) { targetPos = enemy.position, potentialTargets = new IModelEntity[] { enemy } };
			for (int i = 0; i <= 20 && !runner.Done; i++) runner.Tick(1 + i * 0.05);
			Assert.Equal(1, runner.bullets);
			Assert.True(runner.Done);
			runner.Dispose();
		}

		// A normal and a line emitter with no start delay and a duration of 0.5 s: each fires its
		// one bullet at once and then holds the tree for the duration before it ends.
		[Fact]
		public void UndelayedEmittersHoldForTheirDuration()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			foreach (BulletEmitBase emitter in new BulletEmitBase[] {
				new BulletEmitter_Normal { hierarchyId = 1, numParticle = 1, maxDistance = 20, duration = 0.5f,
					startMode = BulletPositionMode.Host, destinyMode = BulletPositionMode.Target },
				new BulletEmitter_Line { hierarchyId = 1, numParticle = 1, maxDistance = 20, duration = 0.5f,
					startMode = BulletPositionMode.Host, destinyMode = BulletPositionMode.Target } })
			{
				var root = new FireFxRoot();
				root.SetChildren(new TreeCore[] { emitter });
				var host = entity(new Vector3(10, 0, 5));
				var runner = new Runner(host, root) { targetPos = new Vector3(14, 0, 5) };
				double t = 1;
				runner.Tick(t);
				Assert.Equal(1, runner.bullets);
				for (int i = 1; i <= 20 && !runner.Done; i++) runner.Tick(t = 1 + i * 0.05);
				Assert.Equal(1, runner.bullets);
				Assert.InRange(t, 1.5, 1.6);
				runner.Dispose();
			}
		}
	}
}
