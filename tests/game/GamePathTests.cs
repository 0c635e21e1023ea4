using System;
using game.physic;
using pure.physic;
using UnityEngine;
using Xunit;

namespace tests.game
{
    // The path job of a tile scene: the scene is made from the tile's data, asks the nav library
    // and reads the paths it writes back.
    [Collection("UnityPlayerLoop")]
    public class GamePathTests
    {
        class Tile : NavTile_Dll { }

        [Fact]
        public void Tile_scene_reads_the_path_the_nav_library_finds()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("tile");
            go.SetActive(false); // no Awake: the scene is made here, not registered
            var tile = go.AddComponent<Tile>();
            tile.storeData = BitConverter.GetBytes(NavTile_Dll.MAGIC);
            using (IPhysicScene scene = new TileScene(tile))
            {
                Assert.False(((TileScene)scene).error);
                var ctx = new PathFindContext { source = new Vector3(1, 0, 2), destiny = new Vector3(6, 0, 9), radius = 0.5f };
                var result = scene.FindPath(ctx, out var paths);
                Assert.NotEqual(0, (int)(result & PathFoundResult.Success));
                Assert.Single(paths);
                Assert.Equal(new[] { ctx.source, ctx.destiny }, paths[0].GetWaypoints());
            }

            // Data that is neither raw nor zipped tile data gives no scene.
            tile.storeData = new byte[] { 1, 2, 3, 4, 5 };
            using (var bad = new TileScene(tile))
            {
                Assert.True(bad.error);
            }
        }
    }
}
