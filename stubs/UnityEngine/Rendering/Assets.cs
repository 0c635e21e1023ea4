// Unity stand-in: rendering assets (textures, materials, shaders, meshes, sprites). Nothing is drawn:
// each keeps what it is given and returns it; Texture2D keeps its pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        public TextureFormat format { get; }

        public static Texture2D whiteTexture { get; } = Filled(Color.white);

        static Texture2D Filled(Color c)
        {
            var t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are always clamped to the edge here, whatever
            // wrapMode holds; Unity clamps or repeats them according to the wrap mode.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }
        /// <summary>
        /// The miplevel argument is ignored, as the stub keeps a single level of pixels; Unity
        /// reads the requested mip level.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    r[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
            return r;
        }
        /// <summary>
        /// The miplevel argument is ignored here as well; Unity writes into the requested mip
        /// level.
        /// </summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
        }


        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i];
        }

        // pixels are kept on the CPU side only: nothing to upload
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
        /// <summary>
        /// The readWrite argument is ignored in this stub, while Unity uses it to choose linear or
        /// sRGB storage.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        public static RenderTexture active { get; set; }
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            int i = s_Pool.FindIndex(t => t.m_Width == width && t.m_Height == height && t.depth == depthBuffer && t.format == format);
            if (i < 0) return new RenderTexture(width, height, depthBuffer, format);
            RenderTexture rt = s_Pool[i];
            s_Pool.RemoveAt(i);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Pool.Contains(temp)) s_Pool.Add(temp);
        }
    }

    public sealed class Cubemap : Texture
    {
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
        internal static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

        Shader(string name) { this.name = name; }

        /// <summary>
        /// Always true here; in Unity it depends on whether the graphics hardware can run the
        /// shader.
        /// </summary>
        public bool isSupported => true;

        /// <summary>
        /// Ids are handed out as 1, 2, 3 and so on in order of first request, so a name keeps its
        /// id within a run, but the numbers need not match the ones Unity gives.
        /// </summary>
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }

        // any shader name is known: the stand-in has no shader files to miss
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader(name);
            return s;
        }

        public static void EnableKeyword(string keyword) => s_GlobalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => s_GlobalKeywords.Remove(keyword);
        public static void SetGlobalColor(string name, Color value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalFloat(string name, float value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalTexture(int nameID, Texture value) => s_Globals[nameID] = value;
    }

    public class Material : Object
    {
        static readonly int s_MainTex = Shader.PropertyToID("_MainTex");
        static readonly int s_Color = Shader.PropertyToID("_Color");
        Dictionary<int, object> m_Props = new Dictionary<int, object>();
        HashSet<string> m_Keywords = new HashSet<string>();
        HashSet<string> m_DisabledPasses = new HashSet<string>();
        Shader m_Shader;
        int m_RenderQueue = -1;

        public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get => m_Shader;
            set => m_Shader = value;
        }

        public int renderQueue
        {
            // An unset queue reads as 2000 whatever the shader is; Unity returns the shader's own
            // queue when none was set.
            get => m_RenderQueue < 0 ? 2000 : m_RenderQueue;
            set => m_RenderQueue = value;
        }

        public bool enableInstancing { get; set; }
        public Color color { get => GetColor(s_Color); set => SetColor(s_Color, value); }
        public Texture mainTexture { get => GetTexture(s_MainTex); set => SetTexture(s_MainTex, value); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props = new Dictionary<int, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
            m_DisabledPasses = new HashSet<string>(mat.m_DisabledPasses);
            m_RenderQueue = mat.m_RenderQueue;
            enableInstancing = mat.enableInstancing;
        }

        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public void SetShaderPassEnabled(string passName, bool enabled)
        {
            if (enabled) m_DisabledPasses.Remove(passName);
            else m_DisabledPasses.Add(passName);
        }

        // nothing is drawn, so there is never a pass to set up
        public bool SetPass(int pass) => m_Shader != null;

        // every property the game's shaders name is taken as present
        public bool HasProperty(string name) => m_Shader != null;
        public bool HasProperty(int nameID) => m_Shader != null;

        T Get<T>(int id, T fallback) => m_Props.TryGetValue(id, out object v) && v is T t ? t : fallback;

        public void SetFloat(string name, float value) => m_Props[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => m_Props[nameID] = value;
        public void SetInt(string name, int value) => m_Props[Shader.PropertyToID(name)] = (float)value;
        public void SetInt(int nameID, int value) => m_Props[nameID] = (float)value;
        /// <summary>
        /// SetColor and the other setters share one dictionary by id, and Get only returns a value
        /// stored under the same type, so reading a float as a colour falls back to white.
        /// </summary>
        public void SetColor(string name, Color value) => m_Props[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => m_Props[nameID] = value;
        public Color GetColor(int nameID) => Get(nameID, Color.white);
        public void SetVector(string name, Vector4 value) => m_Props[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => m_Props[nameID] = value;
        public void SetMatrix(string name, Matrix4x4 value) => m_Props[Shader.PropertyToID(name)] = value;
        public void SetTexture(string name, Texture value) => m_Props[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => m_Props[nameID] = value;
        public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> m_Props = new Dictionary<int, object>();
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            foreach (KeyValuePair<int, object> kv in other.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public void Clear() => m_Props.Clear();
        public void SetFloat(int nameID, float value) => m_Props[nameID] = value;
        public void SetColor(int nameID, Color value) => m_Props[nameID] = value;
        public void SetVectorArray(int nameID, Vector4[] values) => m_Props[nameID] = (Vector4[])values.Clone();
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = Array.Empty<Vector3>();
        Vector3[] m_Normals = Array.Empty<Vector3>();
        Vector4[] m_Tangents = Array.Empty<Vector4>();
        Color[] m_Colors = Array.Empty<Color>();
        readonly List<Vector4>[] m_UVs = new List<Vector4>[8];
        readonly List<int[]> m_SubMeshes = new List<int[]>();
        readonly List<MeshTopology> m_Topologies = new List<MeshTopology>();

        public Mesh() { }

        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get; set; }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
        public Vector4[] tangents { get => (Vector4[])m_Tangents.Clone(); set => m_Tangents = (Vector4[])value.Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
        public Vector2[] uv { get => UV2(0); set => SetUVs(0, value); }
        public Vector2[] uv2 { get => UV2(1); set => SetUVs(1, value); }
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                for (int i = 0; i < m_SubMeshes.Count; i++)
                    if (m_Topologies[i] == MeshTopology.Triangles) all.AddRange(m_SubMeshes[i]);
                return all.ToArray();
            }
            set => SetTriangles(value, 0);
        }

        Vector2[] UV2(int channel)
        {
            List<Vector4> l = m_UVs[channel];
            if (l == null) return Array.Empty<Vector2>();
            var r = new Vector2[l.Count];
            for (int i = 0; i < r.Length; i++) r[i] = l[i];
            return r;
        }

        public void Clear() => Clear(true);
        /// <summary>
        /// The keepVertexLayout argument is ignored and everything, bounds included, is reset
        /// either way, whereas Unity keeps the vertex attribute layout when it is true.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = Array.Empty<Vector3>();
            m_Normals = Array.Empty<Vector3>();
            m_Tangents = Array.Empty<Vector4>();
            m_Colors = Array.Empty<Color>();
            Array.Clear(m_UVs, 0, m_UVs.Length);
            m_SubMeshes.Clear();
            m_Topologies.Clear();
            bounds = default;
        }

        public void SetVertices(List<Vector3> inVertices) => m_Vertices = inVertices.ToArray();
        public void SetVertices(Vector3[] inVertices) => m_Vertices = (Vector3[])inVertices.Clone();
        public void SetNormals(List<Vector3> inNormals) => m_Normals = inNormals.ToArray();
        public void SetNormals(Vector3[] inNormals) => m_Normals = (Vector3[])inNormals.Clone();
        public void SetColors(List<Color> inColors) => m_Colors = inColors.ToArray();
        public void SetColors(Color[] inColors) => m_Colors = (Color[])inColors.Clone();

        public void SetUVs(int channel, List<Vector2> uvs) => m_UVs[channel] = uvs.ConvertAll(v => (Vector4)v);
        public void SetUVs(int channel, List<Vector3> uvs) => m_UVs[channel] = uvs.ConvertAll(v => (Vector4)v);
        public void SetUVs(int channel, List<Vector4> uvs) => m_UVs[channel] = new List<Vector4>(uvs);
        public void SetUVs(int channel, Vector2[] uvs) => m_UVs[channel] = new List<Vector2>(uvs).ConvertAll(v => (Vector4)v);
        public void GetUVs(int channel, List<Vector4> uvs)
        {
            uvs.Clear();
            if (m_UVs[channel] != null) uvs.AddRange(m_UVs[channel]);
        }

        void SetSubMesh(int submesh, int[] indices, MeshTopology topology)
        {
            // Setting a submesh past the end grows the list with empty triangle submeshes instead
            // of failing, while Unity requires subMeshCount to be raised first.
            while (m_SubMeshes.Count <= submesh) { m_SubMeshes.Add(Array.Empty<int>()); m_Topologies.Add(MeshTopology.Triangles); }
            m_SubMeshes[submesh] = (int[])indices.Clone();
            m_Topologies[submesh] = topology;
        }

        /// <summary>
        /// Bounds are left as they were here, whereas Unity's SetTriangles and the triangles setter
        /// recalculate them by default.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) => SetSubMesh(submesh, triangles, MeshTopology.Triangles);
        public void SetTriangles(List<int> triangles, int submesh) => SetSubMesh(submesh, triangles.ToArray(), MeshTopology.Triangles);
        /// <summary>
        /// This overload leaves bounds untouched, while Unity's calculateBounds defaults to true.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => SetSubMesh(submesh, indices, topology);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
        {
            SetSubMesh(submesh, indices, topology);
            if (calculateBounds) RecalculateBounds();
        }
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds, int baseVertex)
        {
            var shifted = new int[indices.Length];
            for (int i = 0; i < indices.Length; i++) shifted[i] = indices[i] + baseVertex;
            SetIndices(shifted, topology, submesh, calculateBounds);
        }
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh, bool calculateBounds) => SetIndices(indices.ToArray(), topology, submesh, calculateBounds);
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh, bool calculateBounds, int baseVertex) => SetIndices(indices.ToArray(), topology, submesh, calculateBounds, baseVertex);

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int s = 0; s < m_SubMeshes.Count; s++)
            {
                if (m_Topologies[s] != MeshTopology.Triangles) continue;
                int[] t = m_SubMeshes[s];
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 f = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
                    n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
                }
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        // tangents along the u direction of channel 0, w = handedness
        public void RecalculateTangents()
        {
            var tan = new Vector4[m_Vertices.Length];
            List<Vector4> uv = m_UVs[0];
            if (uv != null && uv.Count == m_Vertices.Length)
                for (int s = 0; s < m_SubMeshes.Count; s++)
                {
                    int[] t = m_SubMeshes[s];
                    for (int i = 0; i + 2 < t.Length && m_Topologies[s] == MeshTopology.Triangles; i += 3)
                    {
                        int a = t[i], b = t[i + 1], c = t[i + 2];
                        Vector3 e1 = m_Vertices[b] - m_Vertices[a], e2 = m_Vertices[c] - m_Vertices[a];
                        float du1 = uv[b].x - uv[a].x, dv1 = uv[b].y - uv[a].y, du2 = uv[c].x - uv[a].x, dv2 = uv[c].y - uv[a].y;
                        float d = du1 * dv2 - du2 * dv1;
                        if (Mathf.Abs(d) < 1e-12f) continue;
                        Vector3 sdir = (e1 * dv2 - e2 * dv1) / d;
                        tan[a] += (Vector4)sdir; tan[b] += (Vector4)sdir; tan[c] += (Vector4)sdir;
                    }
                }
            // Each w is set to 1 whatever the handedness of the UV mapping, while Unity stores -1
            // or 1; vertices in no triangle, only in degenerate triangles, or in a mesh whose
            // channel-0 UV count differs from its vertex count have nothing summed into their xyz.
            for (int i = 0; i < tan.Length; i++)
            {
                Vector3 t = ((Vector3)tan[i]).normalized;
                tan[i] = new Vector4(t.x, t.y, t.z, 1f);
            }
            m_Tangents = tan;
        }
        /// <summary>
        /// Only vertices, normals, colours and channel-0 UVs carry over, and normals, colours or
        /// UVs are dropped as well unless their totals match the vertex count; tangents and the
        /// other UV channels are lost, which Unity keeps, and every resulting submesh is marked as
        /// triangles whatever its source topology.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var cols = new List<Color>();
            var uv0 = new List<Vector4>();
            var merged = new List<int>();
            var subs = new List<int[]>();
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int baseIndex = verts.Count;
                foreach (Vector3 v in m.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                foreach (Vector3 v in m.m_Normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(v).normalized : v);
                cols.AddRange(m.m_Colors);
                if (m.m_UVs[0] != null) uv0.AddRange(m.m_UVs[0]);
                int[] idx = ci.subMeshIndex < m.m_SubMeshes.Count ? m.m_SubMeshes[ci.subMeshIndex] : Array.Empty<int>();
                var shifted = new int[idx.Length];
                for (int i = 0; i < idx.Length; i++) shifted[i] = idx[i] + baseIndex;
                if (mergeSubMeshes) merged.AddRange(shifted);
                else subs.Add(shifted);
            }
            Clear();
            m_Vertices = verts.ToArray();
            m_Normals = norms.Count == verts.Count ? norms.ToArray() : Array.Empty<Vector3>();
            m_Colors = cols.Count == verts.Count ? cols.ToArray() : Array.Empty<Color>();
            if (uv0.Count == verts.Count) m_UVs[0] = uv0;
            if (mergeSubMeshes) SetSubMesh(0, merged.ToArray(), MeshTopology.Triangles);
            else for (int i = 0; i < subs.Count; i++) SetSubMesh(i, subs[i], MeshTopology.Triangles);
            RecalculateBounds();
        }

    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// The extrude and meshType arguments are ignored, as no sprite mesh is built here; Unity
        /// uses them for the generated mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            return new Sprite
            {
                texture = texture,
                rect = rect,
                textureRect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                border = border
            };
        }

        public Texture2D texture { get; internal set; }
        public Texture2D associatedAlphaSplitTexture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Vector4 border { get; internal set; }
        public bool packed { get; internal set; }

        // the texture-space corners of the sprite as (0,0),(0,1),(1,1),(1,0) of its rect
        public Vector2[] uv
        {
            get
            {
                Vector4 o = Sprites.DataUtility.GetOuterUV(this);
                return new[] { new Vector2(o.x, o.y), new Vector2(o.x, o.w), new Vector2(o.z, o.w), new Vector2(o.z, o.y) };
            }
        }
    }
}
