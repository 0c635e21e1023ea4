// Unity stand-in: rendering components (renderers, mesh filter, light, projector). Nothing is drawn:
// their members keep what they are given.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = Array.Empty<Material>();
        MaterialPropertyBlock m_Block;
        bool m_MaterialsInstanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public int lightmapIndex { get; set; } = -1;

        // world bounds: the mesh's bounds (when a MeshFilter holds one) through the transform
        public Bounds bounds
        {
            get
            {
                Mesh mesh = this is SkinnedMeshRenderer smr ? smr.sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
                Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = (Material[])value.Clone(); m_MaterialsInstanced = false; }
        }

        // as in the engine, reading 'material(s)' gives this renderer its own copies once
        public Material material
        {
            get
            {
                InstanceMaterials();
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set
            {
                sharedMaterial = value;
                m_MaterialsInstanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                InstanceMaterials();
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_MaterialsInstanced = true; }
        }

        void InstanceMaterials()
        {
            if (m_MaterialsInstanced) return;
            m_MaterialsInstanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                    m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }


        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block = properties == null ? null : new MaterialPropertyBlock();
            m_Block?.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_Block != null) dest.CopyFrom(m_Block);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        // no skinning runs: the baked mesh is the shared mesh's vertices through this transform's scale-free pose
        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (sharedMesh == null) return;
            // Passing mergeSubMeshes as true asks for a single submesh, while Unity's BakeMesh
            // keeps the shared mesh's submeshes; blend-shape weights are not applied here either,
            // unlike Unity, whose baked mesh includes them.
            mesh.CombineMeshes(new[] { new CombineInstance { mesh = sharedMesh, transform = Matrix4x4.identity } }, true, false);
        }
    }

    public sealed class LineRenderer : Renderer
    {
        /// <summary>
        /// A new line here has no positions, unlike Unity, whose LineRenderer starts with two.
        /// </summary>
        Vector3[] m_Positions = Array.Empty<Vector3>();

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool m_Instanced;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set { m_Mesh = value; m_Instanced = false; }
        }

        // as in the engine, reading 'mesh' gives this filter its own copy once
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced && m_Mesh != null)
                {
                    m_Mesh = Instantiate(m_Mesh);
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Projector : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float aspectRatio { get; set; } = 1f;
        public float orthographicSize { get; set; } = 10f;
        public Material material { get; set; }
    }
}
