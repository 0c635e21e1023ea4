using game.mono.fow.core;
using UnityEngine;

namespace game.mono.fow.calc {
    /// <summary>
    /// Field of view with line of sight: every cell within the field's radius is seen unless an
    /// obstacle cell lies between it and the centre. Obstacle cells themselves are seen; each one
    /// casts a shadow through RayCast, whose lines SetInvisibleLine marks as hidden.
    /// </summary>
    internal abstract class FOVCalculator : MaskCalcluatorBase {
        /// <summary>
        /// Cells hidden behind obstacles in the box being calculated, row by row.
        /// </summary>
        bool[] _hidden = new bool[0];
        int _bx, _by, _ex, _ey;
        float _deltaX, _deltaZ;

        protected override void RealtimeCalculate(FowFieldData field, FowMap map) {
            Vector3 pos = field.position;
            int centX = Mathf.FloorToInt((pos.x - map.beginPosition.x) * map.invDeltaX);
            int centZ = Mathf.FloorToInt((pos.z - map.beginPosition.z) * map.invDeltaZ);
            int xRadius = Mathf.CeilToInt(field.radius * map.invDeltaX);
            int zRadius = Mathf.CeilToInt(field.radius * map.invDeltaZ);
            // The box is clamped to the texture; upper bounds are exclusive.
            _bx = Mathf.Max(0, centX - xRadius);
            _by = Mathf.Max(0, centZ - zRadius);
            _ex = Mathf.Min(map.texWidth, centX + xRadius + 1);
            _ey = Mathf.Min(map.texHeight, centZ + zRadius + 1);
            if (_ex <= _bx || _ey <= _by) return;
            _deltaX = map.deltaX;
            _deltaZ = map.deltaZ;
            int size = (_ex - _bx) * (_ey - _by);
            if (_hidden.Length < size) _hidden = new bool[size];
            System.Array.Clear(_hidden, 0, size);

            float r2 = field.radiusSquare;
            for (int x = _bx; x < _ex; ++x) {
                for (int y = _by; y < _ey; ++y) {
                    if (!in_radius(x, y, centX, centZ, r2)) continue;
                    if (!map.mapData[x, y]) {
                        RayCast(map, new FowMapPos(x, y), centX, centZ, field);
                    }
                }
            }
            for (int x = _bx; x < _ex; ++x) {
                for (int y = _by; y < _ey; ++y) {
                    if (!in_radius(x, y, centX, centZ, r2)) continue;
                    if (!_hidden[(y - _by) * (_ex - _bx) + (x - _bx)]) {
                        map.maskTexture.SetAsVisible(x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Casts the shadow of the obstacle cell pos as seen from the centre cell.
        /// </summary>
        protected abstract void RayCast(FowMap map, FowMapPos pos, int centX, int centZ, FowFieldData field);

        /// <summary>
        /// Hides the cells on the line from (beginX, beginY) to (endX, endY), the begin cell (the
        /// obstacle) excluded, that are within radiusSquare (world units squared) of the centre.
        /// The line stops where it leaves the box being calculated.
        /// </summary>
        protected void SetInvisibleLine(FowMap map, int beginX, int beginY, int endX, int endY, int centX, int centZ, float radiusSquare) {
            int dx = Mathf.Abs(endX - beginX);
            int dy = -Mathf.Abs(endY - beginY);
            int sx = beginX < endX ? 1 : -1;
            int sy = beginY < endY ? 1 : -1;
            int err = dx + dy;
            int x = beginX;
            int y = beginY;
            while (x != endX || y != endY) {
                int e2 = 2 * err;
                if (e2 >= dy) {
                    err += dy;
                    x += sx;
                }
                if (e2 <= dx) {
                    err += dx;
                    y += sy;
                }
                if (x < _bx || x >= _ex || y < _by || y >= _ey) return;
                if (in_radius(x, y, centX, centZ, radiusSquare)) {
                    _hidden[(y - _by) * (_ex - _bx) + (x - _bx)] = true;
                }
            }
        }

        bool in_radius(int x, int y, int centX, int centZ, float radiusSquare) {
            float wx = (x - centX) * _deltaX;
            float wz = (y - centZ) * _deltaZ;
            return wx * wx + wz * wz <= radiusSquare;
        }

        public override void Release() {
            _hidden = new bool[0];
        }
    }
}
