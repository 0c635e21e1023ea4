using UnityEngine;

namespace game.mono.fx {
    public abstract partial class Scratch_Dll {
        /// <summary>
        /// Fades each cross-section from alpha to 0 over duration since it was added and rebuilds
        /// the strip mesh (two vertices per line, one quad between neighbours) while lines are
        /// added or fading. Lines fade oldest first, so once the newest one is gone the list is
        /// emptied.
        /// </summary>
        private unsafe void rebuild_mesh(double now) {
            int count = _lines.Count;
            if (count == 0) return;
            fixed (Line* lines = _lines.FixBlock()) {
                bool fading = false;
                for (int i = 0; i < count; i++) {
                    var l = _lines[i];
                    float a = duration > 0f ? Mathf.Clamp01(1f - (float)(now - l->start) / duration) : 0f;
                    if (a != l->alpha) {
                        l->alpha = a;
                        fading = true;
                    }
                }

                if (_lines[count - 1]->alpha <= 0f) {
                    _lines.Clear();
                    if (_mesh) _mesh.Clear();
                    return;
                }

                if (!fading && !_vertexDirty) return;
                _vertexDirty = false;
                // The first line gets its edges only once a second one exists.
                if (count < 2) return;

                var vertices = new Vector3[count * 2];
                var uvs = new Vector2[count * 2];
                var colors = new Color[count * 2];
                var triangles = new int[(count - 1) * 6];
                for (int i = 0; i < count; i++) {
                    var l = _lines[i];
                    int v = i * 2;
                    vertices[v] = l->left;
                    vertices[v + 1] = l->right;
                    uvs[v] = new Vector2(0f, l->v);
                    uvs[v + 1] = new Vector2(1f, l->v);
                    colors[v] = colors[v + 1] = new Color(1f, 1f, 1f, alpha * l->alpha);
                    if (i == 0) continue;
                    // quad between line i-1 (a, b) and line i (c, d)
                    int a0 = v - 2;
                    indics[0] = a0;
                    indics[1] = v;
                    indics[2] = a0 + 1;
                    indics[3] = a0 + 1;
                    indics[4] = v;
                    indics[5] = v + 1;
                    System.Array.Copy(indics, 0, triangles, (i - 1) * 6, 6);
                }

                if (!_mesh) _mesh = new Mesh();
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
