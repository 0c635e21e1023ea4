using System.Collections.Generic;
using game.ai.entity;
using game.ai.firefx.action;
using game.ai.firefx.core;
using game.ai.runner;
using pure.assetdb;
using pure.database.structure.tree;
using pure.lua;
using pure.scene.asset;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class FireFxChangeWeaponTests
	{
		class Bone : FbxBone_Dll { }

		// The host has the named bone (found by its name), but the prefab is not in the catalogue:
		// the node fails and the effect ends, leaving the bone empty.
		[Fact]
		public void UnregisteredPrefabFailsTheChange()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			new AssetDB().MakeCurrent();
			var root = new FireFxRoot();
			root.SetChildren(new TreeCore[] { new FireFxAct_ChangeWeapon { hierarchyId = 1,
				bone = "RWeapon0", prefab = "Assets/Res/Prefab/NoSuchWeapon.prefab" } });
			var host = new NativeEntity();
			var bone = new GameObject("RWeapon0").AddComponent<Bone>();
			host.boneCollection.Update(new List<FbxBone_Dll> { bone });
			Assert.Same(bone, host.boneCollection.Select("RWeapon0"));
			var runner = new FxFireRunner(host, root);
			runner.Tick(1);
			runner.Tick(1.05);
			Assert.True(runner.Done);
			Assert.Null(bone.prefab);
			runner.Dispose();
		}
	}
}
