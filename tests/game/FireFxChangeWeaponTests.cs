using System.Collections.Generic;
using System.IO;
using game.ai.entity;
using game.ai.firefx.action;
using game.ai.firefx.core;
using game.ai.runner;
using pure.assetdb;
using pure.database.structure.tree;
using pure.lua;
using pure.scene.asset;
using pure.utils.fileTools;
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

		// Two weapon changes in sequence, the first one's prefab listed in the catalogue but its
		// bundle not in the data folder: its load ends without an asset, so the first change fails
		// and the sequence stops before the second bone gets its weapon.
		[Fact]
		public void MissingLoadedPrefabFailsTheChange()
		{
			PlayerLoopStandIn.Reset();
			LuaManager.Init();
			string old = Application.streamingAssetsPath, data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(data, "weapon/sword.ab"));
			File.WriteAllText(Path.Combine(data, "weapon/sword.ab/Sword.prefab"), "");
			Application.streamingAssetsPath = data;
			try
			{
				var db = new AssetDB();
				db.Add(AssetType.Bundle, new Asset_Bundle { file = "weapon/sword.ab", storge = AssetStorge.Asset });
				db.Add(AssetType.Bundle, new Asset_Bundle { file = "weapon/bow.ab", storge = AssetStorge.Asset });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/Weapon/Sword.prefab", bundleName = "weapon/sword.ab" });
				db.Add(AssetType.Prefab, new Asset_Prefab { file = "Assets/Res/Weapon/Bow.prefab", bundleName = "weapon/bow.ab" });
				db.MakeCurrent();
				FileNameToPath.Clear();
				var root = new FireFxRoot();
				var seq = new FirefxComposite_Sequence { hierarchyId = 1 };
				seq.SetChildren(new TreeCore[] {
					new FireFxAct_ChangeWeapon { hierarchyId = 2, bone = "RWeapon0", prefab = "Assets/Res/Weapon/Bow.prefab" },
					new FireFxAct_ChangeWeapon { hierarchyId = 3, bone = "LWeapon0", prefab = "Assets/Res/Weapon/Sword.prefab" } });
				root.SetChildren(new TreeCore[] { seq });
				var host = new NativeEntity();
				var right = new GameObject("RWeapon0").AddComponent<Bone>();
				var left = new GameObject("LWeapon0").AddComponent<Bone>();
				host.boneCollection.Update(new List<FbxBone_Dll> { right, left });
				var runner = new FxFireRunner(host, root);
				for (int i = 0; i < 10 && !runner.Done; i++)
				{
					runner.Tick(1 + i * 0.05);
					PlayerLoopStandIn.Step();
				}
				Assert.True(runner.Done);
				Assert.Null(right.prefab);
				Assert.Null(left.prefab);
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
