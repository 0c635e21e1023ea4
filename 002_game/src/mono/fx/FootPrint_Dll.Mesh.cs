/*
 * Builds the footprint mesh from the prints in _foots: four vertices and two triangles per print,
 * each vertex white with the component's alpha times the print's own fade. Prints are edited in
 * place through pointers, and _vertexDirty forces a rebuild even when no alpha changed.
 */
using UnityEngine;

namespace game.mono.fx
{
    public abstract partial class FootPrint_Dll
    {
        /// <summary>
        /// Fades each print from alpha to 0 over duration since it was added and rebuilds the quad
        /// mesh while prints are added or fading. Prints fade oldest first, so once the newest one
        /// is gone the list is emptied (Tick then hands the object back to the pool).
        /// </summary>
        private unsafe void rebuild_mesh(double now)
        {
            int count = _foots.Count;
            if (count == 0) return;
            // Pinning the block keeps the print pointers returned by _foots[i] valid while they
            // are written through.
            fixed (foot_print* foots = _foots.FixBlock())
            {
                bool fading = false;
                for (int i = 0; i < count; i++)
                {
                    var p = _foots[i];
                    // With duration 2 and 0.5 s elapsed, a is 0.75; from 2 s on it is 0. A
                    // duration of 0 or less makes every print 0 at once, so the list is cleared
                    // below.
                    float a = duration > 0f ? Mathf.Clamp01(1f - (float)(now - p->start) / duration) : 0f;
                    if (a != p->alpha)
                    {
                        p->alpha = a;
                        fading = true;
                    }
                }

                // Only the last print is checked because it is the newest and so has the highest
                // alpha.
                if (_foots[count - 1]->alpha <= 0f)
                {
                    _foots.Clear();
                    if (_mesh) _mesh.Clear();
                    return;
                }

                if (!fading && !_vertexDirty) return;
                _vertexDirty = false;

                var vertices = new Vector3[count * 4];
                var uvs = new Vector2[count * 4];
                var colors = new Color[count * 4];
                var triangles = new int[count * 6];
                for (int i = 0; i < count; i++)
                {
                    var p = _foots[i];
                    int v = i * 4;
                    vertices[v] = p->v0;
                    vertices[v + 1] = p->v1;
                    vertices[v + 2] = p->v2;
                    vertices[v + 3] = p->v3;
                    var c = new Color(1f, 1f, 1f, alpha * p->alpha);
                    for (int k = 0; k < 4; k++)
                    {
                        uvs[v + k] = uv_arrays[k];
                        colors[v + k] = c;
                    }

                    // Print 2 uses vertices 8 to 11 and indices 12 to 17, as triangles (8,9,10)
                    // and (8,10,11).
                    int t = i * 6;
                    triangles[t] = v;
                    triangles[t + 1] = v + 1;
                    triangles[t + 2] = v + 2;
                    triangles[t + 3] = v;
                    triangles[t + 4] = v + 2;
                    triangles[t + 5] = v + 3;
                }

                if (!_mesh) _mesh = new Mesh();
                // Clearing first keeps the old triangle indices from pointing past a shorter new
                // vertex array.
                _mesh.Clear();
                _mesh.vertices = vertices;
                _mesh.uv = uvs;
                _mesh.colors = colors;
                _mesh.triangles = triangles;
                if (_filter) _filter.sharedMesh = _mesh;
                if (_renderer) _renderer.sharedMaterial = material;
            }
        }
    }
}
