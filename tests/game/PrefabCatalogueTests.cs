/*
 * Loads the packed catalogue from the data folder as the current one, then checks that a bare
 * prefab name maps to an id that resolves back to its full asset path, and that the log skins load
 * as prefabs.
 */
using System.IO;
using game.lua;
using pure.assetdb;
using pure.utils.fileTools;
using UnityEngine;
using Xunit;

namespace tests.game
{
	// The catalogue the build packs into the data folder (example --pack).
	public class PrefabCatalogueTests
	{
		static void use_shipped_catalogue()
		{
			var db = new AssetDB();
			db.Read(File.ReadAllBytes(Boot.dataFolder + AssetDB.BIN_FILE));
			db.MakeCurrent();
		}

		[Fact]
		public void PackedPrefabHasAnIdThatMapsBackToItsPath()
		{
			use_shipped_catalogue();
			var id = BridgeCallAsset.PrefabPathToGuid("LoginView");
			Assert.False(id.Empty());
			Assert.Equal("Assets/Res/UI/Login/LoginView.prefab", BridgeCallAsset.PrefabGuidToPath(id));
		}

		[Fact]
		public void LogSkinsShipAsPrefabs()
		{
			var stream = Application.streamingAssetsPath;
			// The data folder path is used without its trailing slash while the loader reads the
			// skins from it.
			Application.streamingAssetsPath = Boot.dataFolder.TrimEnd('/');
			use_shipped_catalogue();
			foreach (var skin in new[] { "LogItem_Normal_0", "LogItem_Error_0" })
			{
				var l = new PrefabLoader(true);
				l.Read(skin);
				Assert.True(l.prefab);
			}
			Application.streamingAssetsPath = stream;
		}
	}
}
