/*
 * Marks every fog mask cell inside a circle around a field's position as visible, with no obstacle
 * test. The world radius is turned into a cell count per axis, and the center cell is found from
 * the map's begin position. The scan box is then clamped to the texture, with its end bound
 * exclusive.
 */
using game.mono.fow.core;
using UnityEngine;

namespace game.mono.fow.calc {
    internal class CircularMask : MaskCalcluatorBase {
        protected override void RealtimeCalculate(FowFieldData field, FowMap map) {
            Vector3 pos = field.position;
            int xRadius = (int)(field.radius * map.invDeltaX);
            int zRadius = (int)(field.radius * map.invDeltaZ);
            // The squared radius for the circle test comes from the X cell count alone, while the
            // box bounds use both axes.
            int r2 = xRadius * xRadius;
            int tx = Mathf.FloorToInt((pos.x - map.beginPosition.x) * map.invDeltaX);
            int tz = Mathf.FloorToInt((pos.z - map.beginPosition.z) * map.invDeltaZ);
            int bx = Mathf.Max(0, tx - xRadius);
            int by = Mathf.Max(0, tz - zRadius);
            int ex = Mathf.Min(map.texWidth, tx + xRadius);
            int ey = Mathf.Min(map.texHeight, tz + zRadius);
            for(int x = bx; x < ex; ++x) {
                for(int y = by; y < ey; ++y) {
                    int dx = x - tx;
                    int dy = y - tz;
                    if(dx * dx + dy * dy <= r2) {
                        map.maskTexture.SetAsVisible(x, y);
                    }
                }
            }
        }

        public override void Release() {
        }
    }
}
