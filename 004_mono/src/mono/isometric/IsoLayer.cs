/*
 * Builds each tile block of an IsoLayer_Dll as a fresh GameObject that carries an IsoTile.
 */
using game.mono.isometric;
using UnityEngine;

namespace mono.isometric
{
    [ExecuteInEditMode]
    public sealed class IsoLayer : IsoLayer_Dll
    {
        protected override IsoTile_Dll CreateBlock(int row, int col)
        {
            GameObject blockObj = new GameObject();
            // Row 2, column 3 gives the name __LAYER_BLOCK_2_3__.
            blockObj.name = "__LAYER_BLOCK_" + row + "_" + col + "__";
            blockObj.layer = 11;
            // IsoTile requires MeshRenderer and MeshFilter, so Unity adds both along with it.
            return blockObj.AddComponent<IsoTile>();
        }
    }
}
