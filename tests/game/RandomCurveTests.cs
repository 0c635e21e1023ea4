using System;
using System.Threading;
using game.ai.entity;
using game.ai.firefx.action;
using game.ai.firefx.core;
using game.ai.runner;
using game.physic;
using pure.database.structure.tree;
using pure.lua;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class RandomCurveTests
	{
		class Tile : NavTile_Dll { }

		// The host stands on a tile scene whose navigator has just been destroyed: the scene blocks
		// every ray at the host, so each random leg has zero length. The curve ends within its
		// duration and the host stays where it was.
		[Fact]
		public void RandomCurveOnABlockedSceneEndsWithTheHostInPlace()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			var go = new GameObject("tile");
			go.SetActive(false);
			var tile = go.AddComponent<Tile>();
			tile.layer = 7;
			tile.storeData = BitConverter.GetBytes(NavTile_Dll.MAGIC);
			go.SetActive(true);
			var host = new NativeEntity();
			host.navLayer = 7;
			Assert.NotNull(host.navScene);
			UnityEngine.Object.DestroyImmediate(go);
			host.MoveTo(new Vector3(3, 0, 4));
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new FireFxAct_RandomCurve { hierarchyId = 1, duration = 1, speed = 2, radius = 1 } });
			var runner = new FxFireRunner(host, root);
			// The first tick builds the path; it must not keep adding legs forever.
			var first = new Thread(() => runner.Tick(1)) { IsBackground = true };
			first.Start();
			Assert.True(first.Join(3000), "the path is never finished");
			for (int i = 1; i <= 30 && !runner.Done; i++) runner.Tick(1 + i * 0.05);
			Assert.True(runner.Done);
			Assert.Equal(new Vector3(3, 0, 4), host.position);
			runner.Dispose();
		}
	}
}
