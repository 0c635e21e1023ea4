/*
 * Gathers avatar parts that share a shader into one draw unit. Collect walks the part list and
 * takes the first part's material as the main material. It removes and keeps each part whose
 * material matches the main shader and whose main texture still fits in the trial packer; parts it
 * rejects stay for the next MeshInstance. batch then uses a single unit as it is, or combines
 * several meshes into one. When those units have more than one distinct material, it builds a
 * MaterialList atlas and remaps UVs into it. conditions, s_units and the trial packer are static
 * scratch data shared by all instances.
 */
using System.Collections.Generic;
using game.ai.entity.avatar;
using game.mono.avatar;
using pure.utils.atlaspack;
using pure.utils.material;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.utils.combine
{
    internal class MeshInstance : System.IDisposable
    {
        private Material _mainMat;
        private Shader _mainShader;

        private readonly int _lod;

        /// <summary>
        /// Filled per part before GetMaterial: LOD, the main slot's variant, and the part's
        /// renderer-name hash with its slot variant.
        /// </summary>
        private static readonly AvatarCondition[] conditions = new AvatarCondition[3];

        private static readonly List<Unit> s_units = new List<Unit>();

        internal Material material
        {
            // An atlas material takes priority over a raw one.
            get { return _gmat != null ? _gmat.material : _rawmat; }
        }

        internal Mesh mesh
        {
            // A raw single-unit mesh takes priority over the combined mesh.
            get { return _rawmesh ? _rawmesh : _gmesh; }
        }

        private struct Unit
        {
            internal Material mat;
            internal Mesh mesh;

            internal Unit(Material m, Mesh s)
            {
                mat = m;
                mesh = s;
            }
        }

        internal MeshInstance(int lod)
        {
            _lod = lod;
        }

        private void fill_condition(RenderSlot main, AvatarPart part)
        {
            conditions[0] = new AvatarCondition()
            {
                name = AvatarInfo_Dll.KEY_LOD,
                value = _lod,
            };
            conditions[1] = new AvatarCondition()
            {
                name = AvatarInfo_Dll.KEY_BASE,
                value = main.variant,
            };
            conditions[2] = new AvatarCondition()
            {
                name = GUID.GetHashCode(part.avatar.smrName),
                value = part.slot.variant,
            };
        }

        internal void Collect(List<AvatarPart> infos, RenderSlot main)
        {
            s_units.Clear();
            pack.Clear();
            for (int i = 0, c = infos.Count; i < c; i++)
            {
                AvatarPart ap = infos[i];
                fill_condition(main, ap);
                AvatarInfo_Dll info = ap.avatar;
                // The main material comes from the first part only. If it has none, the whole list
                // is cleared, which also ends MeshCombiner's loop.
                if (!_mainMat)
                {
                    _mainMat = info.GetMaterial(conditions);
                    if (!_mainMat)
                    {
                        infos.Clear();
                        return;
                    }

                    _mainShader = _mainMat.shader;
                    replace_shader(_mainMat);
                }

                // After removing a taken part, i and c step back so the next part is not skipped.
                if (try_push(ap, main))
                {
                    infos.RemoveAt(i);
                    i--;
                    c--;
                }
            }

            if (s_units.Count > 0)
            {
                batch();
            }
        }

        private static void replace_shader(Material m)
        {
        }

        private Material _rawmat;
        private Mesh _rawmesh;

        private Mesh _gmesh;
        private MaterialList _gmat;

        private void batch()
        {
            using (RecycleListVO<Material> rm = new RecycleListVO<Material>())
            {
                // A single unit is drawn with its own mesh and material, so no mesh is created or
                // destroyed.
                if (s_units.Count == 1)
                {
                    Unit unit = s_units[0];
                    _rawmat = unit.mat;
                    _rawmesh = unit.mesh;
                    return;
                }

                List<Material> mats = rm.list;
                for (int i = 0; i < s_units.Count; i++)
                {
                    Material mat = s_units[i].mat;
                    // Distinct materials in first-seen order. This order fixes the MaterialList
                    // hash and cache entry.
                    if (!mats.Contains(mat))
                    {
                        mats.Add(mat);
                    }
                }

                int size = 0;
                CombineInstance[] arr = new CombineInstance[s_units.Count];
                for (int i = 0; i < s_units.Count; i++)
                {
                    Mesh m = s_units[i].mesh;
                    // The total vertex count sizes the remapped UV array.
                    size += m.vertexCount;
                    CombineInstance mi = new CombineInstance()
                    {
                        mesh = m,
                    };
                    arr[i] = mi;
                }

                _gmesh = new Mesh()
                {
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                    name = "__mesh_instance_combine__",
                };
                // mergeSubMeshes true gives a single submesh, so one material draws the whole
                // combined mesh.
                _gmesh.CombineMeshes(arr, true, false);

                if (mats.Count == 0)
                {
                    //不会走到这里
                    return;
                }

                // With one distinct material, no atlas is needed and the original UVs stay valid.
                if (mats.Count == 1)
                {
                    _rawmat = mats[0];
                    replace_shader(_rawmat);
                    return;
                }

                _gmat = MaterialList.Get(mats);
                // Use is paired with the Release in Dispose.
                _gmat.Use();

                //UV
                Vector2[] uv = new Vector2[size];
                unsafe
                {
                    fixed (Vector2* p_to = uv)
                    {
                        int lastp = 0;
                        for (int i = 0; i < s_units.Count; i++)
                        {
                            Mesh m = s_units[i].mesh;
                            Vector2[] uv_arr = m.uv;
                            fixed (Vector2* p_before = uv_arr)
                            {
                                int cnt = uv_arr.Length;
                                // Vertices are laid out in s_units order, as in CombineMeshes, so
                                // lastp tracks where each unit's UVs start. Each unit is scaled by
                                // its own material's atlas rectangle.
                                Vector4 offset = _gmat.GetTextureOffset(s_units[i].mat);
                                transfer_uv(p_before, p_to, lastp, cnt, offset);
                                lastp += cnt;
                            }
                        }
                    }
                }

                _gmesh.uv = uv;
            }
        }

        private static unsafe void transfer_uv(Vector2* src, Vector2* to, int start, int size, Vector4 offset)
        {
            for (int i = 0; i < size; i++)
            {
                Vector2 v2 = src[i];
                // For example, UV (0.5, 1) with offset (0.5, 0, 0.25, 0.5) becomes (0.625, 0.5).
                v2.x = offset.x + v2.x*offset.z;
                v2.y = offset.y + v2.y*offset.w;
                to[i + start] = v2;
            }
        }

        /// <summary>
        /// Collect clears this packer. try_push then packs one main texture at a time into it, and
        /// a failed pack leaves the part for a later instance.
        /// </summary>
        private static readonly IRectPack pack = new CppRectPack(1024, 104);
        private static readonly TextureArea[] test = new TextureArea[1];

        private bool try_push(AvatarPart part, RenderSlot main)
        {
            fill_condition(main, part);
            AvatarInfo_Dll a = part.avatar;
            Material m = a.GetMaterial(conditions);
            //有的部件没有材质. 例如新盔甲组合时的左护腕时开始隐藏到第一个护腕
            if (!m) return true;
            if (m.shader != _mainShader)
            {
                // A different shader cannot share this draw, so the part stays for a later
                // instance.
                return false;
            }

            // Parts using the main material need no atlas room, so they skip the trial pack.
            if (m == _mainMat)
            {
                s_units.Add(new Unit(m, a.mesh));
                return true;
            }

            var texture = m.GetTexture(ShaderProperty.MainTex);
            // A material without a main texture is consumed but not drawn.
            if (!texture) return true;
            test[0] = new TextureArea(texture.width, texture.height, texture.GetInstanceID());
            if (!pack.Pack(test))
            {
                return false;
            }

            s_units.Add(new Unit(m, a.mesh));
            return true;
        }

        public void Dispose()
        {
            // Only the combined mesh is destroyed. The raw mesh and material belong to the avatar
            // data.
            if (_gmesh) UnityEngine.Object.DestroyImmediate(_gmesh);
            _gmesh = null;
            if (_gmat != null) _gmat.Release();
            _gmat = null;
        }
    }
}
