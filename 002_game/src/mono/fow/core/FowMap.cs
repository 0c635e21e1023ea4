using UnityEngine;

namespace game.mono.fow.core {
    /// <summary>
    /// The fog grid: texWidth x texHeight cells covering xSize x zSize world units centred on a
    /// point, the obstacle data sampled for those cells, and the mask that is drawn from them.
    /// </summary>
    internal class FowMap {
        public readonly Vector3 beginPosition;
        public readonly float deltaX;
        public readonly float deltaZ;
        public readonly float invDeltaX;
        public readonly float invDeltaZ;
        public readonly int texWidth;
        public readonly int texHeight;
        public readonly IFowMapData mapData;
        public readonly FowMaskTexture maskTexture;

        public FowMap(IFowMapData data, Vector3 center, float xSize, float zSize, int texWidth, int texHeight, float heightRange) {
            this.texWidth = texWidth;
            this.texHeight = texHeight;
            deltaX = xSize / texWidth;
            deltaZ = zSize / texHeight;
            invDeltaX = 1f / deltaX;
            invDeltaZ = 1f / deltaZ;
            // center is the middle of the grid, so cell (0,0) starts half a size before it.
            beginPosition = center - new Vector3(xSize / 2, 0, zSize / 2);
            mapData = data;
            mapData.GenerateMapData(beginPosition.x, beginPosition.z, deltaX, deltaZ, heightRange);
            maskTexture = new FowMaskTexture(texWidth, texHeight);
        }

        /// <summary>
        /// The cell holding a world position; positions outside the grid give cells outside
        /// 0..texWidth-1 / 0..texHeight-1.
        /// </summary>
        public FowMapPos WorldToCell(Vector3 pos) {
            return new FowMapPos(Mathf.FloorToInt((pos.x - beginPosition.x) * invDeltaX),
                Mathf.FloorToInt((pos.z - beginPosition.z) * invDeltaZ));
        }

        public void Release() {
            maskTexture.Release();
        }
    }
}
