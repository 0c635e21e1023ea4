/*
 * An FOVCalculator whose RayCast takes a cell's offset from the viewer's center cell and finds the
 * two corners of that cell that bound it as seen from the center. For each corner, it hands
 * SetInvisibleLine the cell, a point far out along the ray through that corner, the center and the
 * field's squared radius.
 */
using game.mono.fow.core;
using UnityEngine;

namespace game.mono.fow.calc {
    internal class FOVAccurate : FOVCalculator {
        protected override void RayCast(FowMap map, FowMapPos pos, int centX, int centZ, FowFieldData field) {
            // FowMapPos.y holds the cell index along Z.
            int offsetX = (pos.x - centX);
            int offsetZ = (pos.y - centZ);

            float corner1X, corner1Z, corner2X, corner2Z;
            GetCornersPos(offsetX, offsetZ, out corner1X, out corner1Z, out corner2X, out corner2Z);

            RaycastLine(map, pos, centX, centZ, corner1X, corner1Z, field);
            RaycastLine(map, pos, centX, centZ, corner2X, corner2Z, field);
        }

        /// <summary>
        /// Offsets are in cells from the center, and corners lie half a cell from the cell's
        /// middle. On an axis, both corners are on the near edge: x=0, z=3 gives (-0.5, 2.5) and
        /// (0.5, 2.5). Off-axis cells use the opposite diagonal's corners: x=2, z=2 gives (1.5,
        /// 2.5) and (2.5, 1.5). An offset of (0,0) leaves all four at zero.
        /// </summary>
        static void GetCornersPos(int x, int z, out float corner1X, out float corner1Z, out float corner2X, out float corner2Z) {
            corner1X = 0;
            corner1Z = 0;
            corner2X = 0;
            corner2Z = 0;

            if(x == 0 && z != 0) {
                corner1X = -0.5f;
                corner2X = 0.5f;
                if(z < 0) {
                    corner1Z = z + 0.5f;
                    corner2Z = z + 0.5f;
                }
                else {
                    corner1Z = z - 0.5f;
                    corner2Z = z - 0.5f;
                }
            }
            else if(x != 0 && z == 0) {
                corner1Z = -0.5f;
                corner2Z = 0.5f;

                if(x < 0) {
                    corner1X = x + 0.5f;
                    corner2X = x + 0.5f;
                }
                else {
                    corner1X = x - 0.5f;
                    corner2X = x - 0.5f;
                }
            }
            else if(x < 0 && z < 0 || x > 0 && z > 0) {
                corner1X = x - 0.5f;
                corner1Z = z + 0.5f;

                corner2X = x + 0.5f;
                corner2Z = z - 0.5f;
            }
            else if(x < 0 && z > 0 || x > 0 && z < 0) {
                corner1X = x - 0.5f;
                corner1Z = z - 0.5f;

                corner2X = x + 0.5f;
                corner2Z = z + 0.5f;
            }
        }

        void RaycastLine(FowMap map, FowMapPos pos, int centX, int centZ, float px, float pz, FowFieldData field) {
            // The corner offset is scaled by 10 and truncated, so the end lies on the ray from the
            // center through the corner. For example, corner (1.5, 2.5) from center (20, 20) gives
            // an end of (35, 45).
            Vector2 beginCornerPos = new Vector2(px, pz) * 10;

            int begincornerX = centX + (int)beginCornerPos.x;
            int beginCornerY = centZ + (int)beginCornerPos.y;

            SetInvisibleLine(map, pos.x, pos.y, begincornerX, beginCornerY, centX, centZ, field.radiusSquare);
        }
    }
}
