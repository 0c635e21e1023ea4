/*
 * Builds texture atlases that let several materials draw as one, and caches them by material list.
 * On a cache miss, Get collects the textures on four supported properties of every material and
 * sizes one rectangle per material from its main texture. It packs those rectangles with a shared
 * native packer, starting at 512x512, then blits each material's textures into one render texture
 * per property. It records each material's UV offset and scale, and clones the first material to
 * point at the atlases. Users pair Use with Release, and the count reaching zero destroys the
 * atlases and removes the cache entry. The EntityManager clear callback destroys every cached
 * atlas at once. Building uses static scratch arrays and the packer shared by all instances.
 */
using System;
using System.Collections.Generic;
using game.manager;
using pure.utils.atlaspack;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.utils.combine
{
    internal class MaterialList
    {
        private static readonly Dictionary<int, MaterialList> s_cache = new Dictionary<int, MaterialList>();
        private static readonly int[] support_properties;

        static MaterialList()
        {
            //纹理搜集列表
            support_properties = new[]
            {
                ShaderProperty.MainTex,
                ShaderProperty.NoiseTex,
                ShaderProperty.ControlTex,
                ShaderProperty.IlluminTex,
            };
            // Half-float render textures where the platform supports them, otherwise 8-bit ARGB.
            s_rt_fmt =
                SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)
                ? RenderTextureFormat.ARGBHalf
                : RenderTextureFormat.ARGB32;

            // Removing before adding keeps a single subscription.
            EntityManager.ClearCallback -= clear;
            EntityManager.ClearCallback += clear;
        }

        private static void clear()
        {
            foreach (var kv in s_cache)
            {
                kv.Value.dispose_texture();
                // Marking disposed makes a later Release on a list dropped here return early,
                // instead of removing an unrelated entry with the same id.
                kv.Value._disposed = true;
            }

            s_cache.Clear();
        }

        private static readonly RenderTextureFormat s_rt_fmt;
        /// <summary>
        /// Indexed by material position, so a list can hold at most 15 materials.
        /// </summary>
        private static readonly TextureArea[] s_areas = new TextureArea[15];
        private const int START_SIZE = 512;
        private const int MAX_SIZE = 1024;
        private static readonly IRectPack s_packer = new CppRectPack(START_SIZE, START_SIZE);

        private readonly int _id;

        private static int calc_hash(IList<Material> materials)
        {
            int m = 0;
            for (int i = 0, c = materials.Count; i < c; i++)
            {
                // Order matters. For instance IDs [5, 7]: 0*31+5 = 5, then 5*31+7 = 162. [7, 5]
                // gives a different hash. unchecked lets large lists wrap around.
                m = unchecked(m*31 + materials[i].GetInstanceID());
            }

            return m;
        }

        internal static MaterialList Get(IList<Material> materials)
        {
            int hash = calc_hash(materials);
            MaterialList group;

            if (s_cache.TryGetValue(hash, out group))
            {
                return group;
            }

            group = new MaterialList(hash);
            group.build(materials);
            // A new list starts with a reference count of zero. Get does not call Use; callers
            // must.
            s_cache.Add(hash, group);

            return group;
        }

        public Material material { get; private set; }

        public MaterialList(int id)
        {
            _id = id;
        }

        public Vector4 GetTextureOffset(Material mat)
        {
            int id = mat.GetInstanceID();
            // Linear search over the slots. A material not in this list gets Vector4.zero.
            for (int i = 0; i < _slots.Length; i++)
            {
                var slot = _slots[i];
                if (slot.material == id)
                {
                    return slot.textureOffset;
                }
            }

            return Vector4.zero;
        }

        private void build(IList<Material> materials)
        {
            s_packer.Clear();
            s_packer.Reset(START_SIZE, START_SIZE);
            pack(s_packer, materials);
        }

        private RenderTexture[] _textures;

        private void pack(IRectPack pack, IList<Material> materials)
        {
            int total = materials.Count;
            using (RecycleListVO<int> list = new RecycleListVO<int>())
            {
                // Distinct property IDs that hold a Texture2D in at least one material, in
                // first-seen order. Each one gets its own render texture.
                var props = list.list;
                for (int i = 0; i < materials.Count; i++)
                {
                    collect_info(i, materials[i], props);
                }

                if (!try_pack(pack, total))
                {
                    // A failed pack throws and names the first material. Nothing is cached in that
                    // case.
                    throw new Exception(string.Format("pack error, {0}", materials[0]));
                }

                int w, h;
                pack.GetPowerPackSize(out w, out h);

                //分配纹理
                _textures = new RenderTexture[props.Count];
                for (int i = 0; i < _textures.Length; i++)
                {
                    var rt = new RenderTexture(w, h, 0, s_rt_fmt);
                    // Mipmaps are regenerated automatically after each blit into the atlas.
                    rt.useMipMap = true;
                    rt.autoGenerateMips = true;
                    _textures[i] = rt;
                }

                float ws = 1f/w;
                float hs = 1f/h;
                _slots = new mat_slot[total];
                for (int i = 0; i < materials.Count; i++)
                {
                    Material m = materials[i];
                    // find_area is needed because try_pack sorts s_areas, so a material's
                    // rectangle may no longer sit at its own index.
                    TextureArea area = find_area(i, total);
                    // Unplaced materials keep a default slot, so GetTextureOffset returns zero for
                    // them.
                    if (area.status == TextureArea.Status.Nothing) continue;
                    Rect rect = new Rect(area.x, area.y, area.width, area.height);
                    for (int j = 0; j < props.Count; j++)
                    {
                        var texture = m.GetTexture(props[j]) as Texture2D;
                        if (texture)
                        {
                            var tar = _textures[j];
                            TextureCopier.GraphicBlit(rect, texture, tar);
                        }
                    }

                    // Converts pixels to a normalized offset and scale. For example, rect (512, 0,
                    // 256, 256) in a 1024x512 atlas gives (0.5, 0, 0.25, 0.5).
                    Vector4 v4 = new Vector4(rect.x*ws, rect.y*hs, rect.width*ws, rect.height*hs);
                    mat_slot slot = new mat_slot()
                    {
                        material = m.GetInstanceID(),
                        textureOffset = v4
                    };
                    _slots[i] = slot;
                }

                //创建新的材质
                Material src = materials[0];
                // The combined material copies the first material's shader and settings. Only the
                // collected textures are swapped for atlases.
                material = RuntimeObject.CreateMaterial(src);
                for (int i = 0; i < props.Count; i++)
                {
                    material.SetTexture(props[i], _textures[i]);
                }

                material.name = string.Format("__material_list_[{0:X}]__", _id);
            }
        }

        private static TextureArea find_area(int index, int size)
        {
            for (int k = 0; k < size; k++)
            {
                if (s_areas[k].id == index) return s_areas[k];
            }

            // Falls back to the slot at the material's own index when no rectangle carries its id.
            return s_areas[index];
        }

        private static void collect_info(int index, Material m, ICollection<int> properties)
        {
            for (int i = 0; i < support_properties.Length; i++)
            {
                int prop = support_properties[i];
                Texture2D texture = m.HasProperty(prop) ? (Texture2D) m.GetTexture(prop) : null;
                if (texture && !properties.Contains(prop))
                {
                    properties.Add(prop);
                }

                // Only the main texture, the first supported property, decides the size of the
                // material's atlas rectangle.
                if (i == 0 && texture && texture != null)
                {
                    TextureArea area = new TextureArea()
                    {
                        width = texture.width,
                        height = texture.height,
                        id = index
                    };
                    s_areas[index] = area;
                }
            }
        }

        private static unsafe bool try_pack(IRectPack pack, int size)
        {
            // Rectangles are sorted before every attempt series, which is why find_area searches
            // by id afterwards.
            CppRectPack.Sort(s_areas, size, RectPackMethod.XFisrt);
            fixed (TextureArea* p_rect = s_areas)
            {
                int s = 0;
                pack.Reset(START_SIZE, START_SIZE);
                // Each failure grows one side, height on odd attempts and width on even ones:
                // 512x512, then 512x1024, 1024x1024, 1024x2048 and 2048x2048. After that both
                // sides exceed 1024 and packing fails.
                while (s++ < 100)
                {
                    // Placement status is cleared so each attempt starts with no rectangle placed.
                    clear_infos(p_rect, size);
                    bool success = pack.Pack(p_rect, size);
                    if (success)
                        return true;
                    if (pack.width <= MAX_SIZE || pack.height <= MAX_SIZE)
                    {
                        int wd = s%2 == 0 ? pack.width << 1 : pack.width;
                        int hd = s%2 == 1 ? pack.height << 1 : pack.height;
                        pack.Reset(wd, hd);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static unsafe void clear_infos(TextureArea* list, int size)
        {
            for (int i = 0; i < size; i++)
            {
                TextureArea* ptr = list + i;
                ptr->status = TextureArea.Status.Nothing;
            }
        }


        private struct mat_slot
        {
            internal int material;
            internal Vector4 textureOffset;
        }

        private mat_slot[] _slots;


        private int _referenceCount;

        public void Use()
        {
            _referenceCount++;
        }

        public void Release()
        {
            _referenceCount--;
            // Extra Releases clamp the count at zero. Reaching zero disposes, so a list is
            // destroyed after its last user releases it.
            if (_referenceCount < 0) _referenceCount = 0;

            if (_referenceCount == 0)
            {
                dispose();
            }
        }

        private void dispose_texture()
        {
            if (_textures != null)
            {
                for (int i = 0; i < _textures.Length; i++)
                {
                    RenderTexture rt = _textures[i];
                    if (rt)
                    {
                        UnityEngine.Object.DestroyImmediate(rt);
                    }
                }

                _textures = null;
            }

            if (material)
            {
                UnityEngine.Object.DestroyImmediate(material);
                material = null;
            }
        }

        private bool _disposed;

        private void dispose()
        {
            if (_disposed) return;
            // Set first so dispose and the clear callback never destroy the textures twice.
            _disposed = true;
            dispose_texture();
            s_cache.Remove(_id);
        }
    }
}
