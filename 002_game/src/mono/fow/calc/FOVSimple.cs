/*
 * An FOVCalculator that extends the line from the center cell through the given cell by the
 * distance left to the field radius, measured in X cells, and passes it to SetInvisibleLine. Cells
 * at or past the radius are skipped.
 */
using game.mono.fow.core;
using UnityEngine;

namespace game.mono.fow.calc {
    internal class FOVSimple : FOVCalculator {

        protected override void RayCast(FowMap map, FowMapPos pos, int centX, int centZ, FowFieldData field) {
            float radius = field.radius * map.invDeltaX;

            Vector2 center = new Vector2(pos.x - centX, pos.y - centZ);
            float distance = center.magnitude;
            if(radius - distance <= 0)
                return;
            center = center.normalized * (radius - distance);

            int posX = pos.x + (int)center.x;
            int posY = pos.y + (int)center.y;

            SetInvisibleLine(map, pos.x, pos.y, posX, posY, centX, centZ, field.radiusSquare);
        }
    }
}
