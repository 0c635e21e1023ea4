/*
 * Builds a one-prefab AssetDB over a temporary streaming-assets folder and runs a two-emitter
 * fire-fx tree against it. The chain's presence is measured by counting scene Transforms named
 * "bulletChain". The test ticks the bullets by hand and checks the count while the first bullet
 * lives and after the chain step is done. The finally block restores the static
 * streamingAssetsPath and deletes the folder, even when an assert fails.
 */
using System.Collections.Generic;
using System.IO;
using game.ai.entity;
using game.ai.firefx.bullet;
using game.ai.firefx.bullet.emit;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.interfaces;
using game.ai.runner;
using pure.assetdb;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.fileTools;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class BulletChainTests
	{
		// Keeps the bullets the emitters ask for, as PortraitSkill_Dll's FireCtrl does.
		class Runner : FxFireRunner
		{
			/// <summary>
			/// Holds the bullets in the order they were created: index 0 is the first emitter's
			/// bullet and index 1 the one its child emitter gives.
			/// </summary>
			internal readonly List<IBullet> bullets = new List<IBullet>();
			public Runner(IModelEntity host, FireFxRoot root) : base(host, root) { }
			public override IBullet CreateBullet(BulletEmitBase emit) { var b = base.CreateBullet(emit); bullets.Add(b); return b; }
		}

		static int chains()
		{
			var n = 0;
			// Searches every Transform, so any object named "bulletChain" counts, whatever its
			// parent.
			foreach (var t in Object.FindObjectsOfType<Transform>()) if (t.name == "bulletChain") n++;
			return n;
		}

		// A bullet that plays 0.2 s emits a second bullet whose chain step links back to it: while
		// the first bullet lives the chain stands in the scene, and when it is gone the chain step
		// ends and leaves nothing behind.
		[Fact]
		public void ChainIsRemovedWhenItsStepEnds()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			// The old path is kept for the finally block, and a random folder name keeps runs from
			// sharing files.
			string old = Application.streamingAssetsPath, data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(data, "fx/chain.ab"));
			// Lays out the bundle folder and prefab file that the two AssetDB entries below name.
			File.WriteAllText(Path.Combine(data, "fx/chain.ab/ChainLink.prefab"), "");
			Application.streamingAssetsPath = data;
			try
			{
				var db = new AssetDB();
				db.Add(AssetType.Bundle, new Asset_Bundle { file = "fx/chain.ab", storge = AssetStorge.Asset });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/Fx/ChainLink.prefab", bundleName = "fx/chain.ab" });
				db.MakeCurrent();
				FileNameToPath.Clear();

				var root = new FireFxRoot();
				var first = new BulletEmitter_Normal { hierarchyId = 1, numParticle = 1, maxDistance = 20,
					startMode = BulletPositionMode.Host, destinyMode = BulletPositionMode.Target };
				var second = new BulletEmitter_Normal { hierarchyId = 2, numParticle = 1, maxDistance = 20,
					startMode = BulletPositionMode.Host, destinyMode = BulletPositionMode.Target };
				second.SetChildren(new TreeCore[] { new BulletAct_Chain { hierarchyId = 3,
					asset = "Assets/Res/Fx/ChainLink.prefab", mode = BulletChainMode.Scale, size = 1 } });
				first.SetChildren(new TreeCore[] { second, new BulletAct_Play { hierarchyId = 4, duration = 0.2f } });
				root.SetChildren(new TreeCore[] { first });
				var host = new NativeEntity();
				host.MoveTo(new Vector3(10, 0, 5));
				var runner = new Runner(host, root) { targetPos = new Vector3(16, 0, 5) };
				runner.Tick(1);
				// The first tick of the first bullet gives the second bullet, and that bullet's
				// own tick raises the chain.
				runner.bullets[0].Tick(1.05);
				runner.bullets[1].Tick(1.05);
				Assert.Equal(1, chains());

				var chain = (Bullet)runner.bullets[1];
				// Both bullets are ticked at the same times, so the chain step sees the first
				// bullet end after its 0.2 s of play. The cap of 20 stops at t = 1.95.
				for (int i = 2; !chain.Done && i < 20; i++)
				{
					runner.bullets[0].Tick(1 + i * 0.05);
					chain.Tick(1 + i * 0.05);
				}
				Assert.True(chain.Done);
				// The count is read only after a player-loop step, which the test needs before the
				// chain's object is gone.
				PlayerLoopStandIn.Step();
				Assert.Equal(0, chains());
				runner.Dispose();
			}
			finally
			{
				Application.streamingAssetsPath = old;
				Directory.Delete(data, true);
			}
		}
	}
}
