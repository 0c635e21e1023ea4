/*
 * An asset holding raw mesh arrays for an image; they are built into a Mesh on first access, and
 * that Mesh is destroyed along with the asset.
 */
using UnityEngine;

namespace pure.ui
{
    public abstract class ImageMesh_Dll : ScriptableObject
    {
        public Sprite sprite;
        
        public int[] indices = new int[0];
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uvs = new Vector2[0];

        private Mesh _mesh;
        public Mesh mesh
        {
            get
            {
                if (!_mesh)
                {
                    // Built once and cached, so later edits to the arrays do not reach the cached
                    // mesh; the indices must refer to existing vertices.
                    _mesh = new Mesh
                    {
                        name = $"__ImageMesh_{name}__",
                        vertices = vertices,
                        uv = uvs,
                        triangles = indices,
                    };
                }

                return _mesh;
            }
        }

        protected void OnDestroy()
        {
            if (_mesh)
            {
                Destroy(_mesh);
                _mesh = null;
            }
        }
    }
}
