/*
 * Collects per-vertex streams from several graphics in pooled lists and writes them into a Mesh in
 * one call. Callers add matching counts of positions, UVs, second UVs and colors, plus triangle
 * indices that are absolute within the collected set. Clear runs before each rebuild, and Dispose
 * runs once when the owner is destroyed.
 */
using System.Collections.Generic;
using pure.utils;
using pure.utils.memory;
using UnityEngine;

namespace pure.ui {
    public class SceneVertexHelper {
        List<Vector3> _positions = ListPool<Vector3>.Get();
        List<Vector2> _uv = ListPool<Vector2>.Get();
        List<Vector2> _uv2 = ListPool<Vector2>.Get();
        List<int> _indics = ListPool<int>.Get();
        List<Color> _colors = ListPool<Color>.Get();

        /// <summary>
        /// Serves as the base index for the next graphic's triangle indices.
        /// </summary>
        public int numVertics {
            get { return _positions.Count; }
        }

        public void AddPosition(IList<Vector3> posList) {
            _positions.AddRange(posList);
        }

        public void AddUVs(IList<Vector2> uvList) {
            _uv.AddRange(uvList);
        }

        public void AddUVs2(IList<Vector2> uv2List) {
            _uv2.AddRange(uv2List);
        }

        public void AddColors(IList<Color> colors) {
            _colors.AddRange(colors);
        }

        public void AddTriangle(IList<int> indexList) {
            _indics.AddRange(indexList);
        }

        public void AddToMesh(Mesh mesh) {
            // Clearing first keeps old triangles from referring to vertex indices past a new,
            // shorter vertex list.
            mesh.Clear();
            mesh.SetVertices(_positions);
            mesh.SetUVs(0, _uv);
            mesh.SetUVs(1, _uv2);
            mesh.SetColors(_colors);
            // All indices go to submesh 0, read as triples.
            mesh.SetTriangles(_indics, 0);
        }

        public void Clear() {
            _positions.Clear();
            _uv.Clear();
            _uv2.Clear();
            _uv.Clear();
            _indics.Clear();
            _colors.Clear();
        }

        /// <summary>
        /// The lists go back to their pools, so the helper must not be used after this.
        /// </summary>
        public void Dispose() {
            ListPool<Vector3>.Release(_positions);
            ListPool<Vector2>.Release(_uv2);
            ListPool<Vector2>.Release(_uv);
            ListPool<int>.Release(_indics);
        }
    }
}
