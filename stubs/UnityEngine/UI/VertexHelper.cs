// Unity stand-in: UnityEngine.UI.VertexHelper, the vertices and triangle indices a Graphic builds; it
// reads them from a Mesh and writes them into one.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper()
        {
        }

        /// <summary>
        /// Only the uv and uv2 channels are read; Unity's VertexHelper also keeps the uv3 and uv4
        /// channels of the mesh.
        /// </summary>
        public VertexHelper(Mesh m)
        {
            var positions = m.vertices;
            var colors = m.colors;
            var uv0 = m.uv;
            var uv1 = m.uv2;
            var normals = m.normals;
            var tangents = m.tangents;
            for (int i = 0; i < positions.Length; i++)
            {
                var v = new UIVertex();
                v.position = positions[i];
                if (i < colors.Length) v.color = colors[i];
                if (i < uv0.Length) v.uv0 = uv0[i];
                if (i < uv1.Length) v.uv1 = uv1[i];
                if (i < normals.Length) v.normal = normals[i];
                if (i < tangents.Length) v.tangent = tangents[i];
                m_Verts.Add(v);
            }
            m_Indices.AddRange(m.triangles);
        }

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Verts[i] = vertex;
        }

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }

        /// <summary>
        /// The normal and tangent stay zero in this stub, while Unity's overload gives Vector3.back
        /// and (1, 0, 0, -1).
        /// </summary>
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = new UIVertex();
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        // four corners in order, as two triangles
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        // indices count from the first of the added vertices
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            if (indices != null)
                foreach (var i in indices) m_Indices.Add(start + i);
        }

        /// <summary>
        /// No vertex limit is checked; Unity throws an ArgumentException at 65000 vertices or more.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            int n = m_Verts.Count;
            var positions = new Vector3[n];
            var colors = new Color[n];
            var uv0 = new Vector2[n];
            var uv1 = new Vector2[n];
            var normals = new Vector3[n];
            var tangents = new Vector4[n];
            for (int i = 0; i < n; i++)
            {
                var v = m_Verts[i];
                positions[i] = v.position;
                colors[i] = v.color;
                uv0[i] = new Vector2(v.uv0.x, v.uv0.y);
                uv1[i] = new Vector2(v.uv1.x, v.uv1.y);
                normals[i] = v.normal;
                tangents[i] = v.tangent;
            }
            mesh.Clear();
            mesh.vertices = positions;
            mesh.colors = colors;
            mesh.uv = uv0;
            mesh.uv2 = uv1;
            mesh.normals = normals;
            mesh.tangents = tangents;
            mesh.triangles = m_Indices.ToArray();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
