/*
 * Takes a tile and a material and returns the material to use.
 */
using UnityEngine;

namespace game.mono.isometric
{
    public interface IIsoLayerMaterialModifier
    {
        /// <summary>
        /// 调整渲染合图使用的材质
        /// </summary>
        Material ModifyMaterial(IsoTile_Dll tile, Material material);
    }
}
