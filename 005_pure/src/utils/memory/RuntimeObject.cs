/*
 * Keeps runtime-created Material instances in a static set so that Destory can DestroyImmediate
 * all of them and empty the set. Materials enter through GetMaterials, Add or CreateMaterial, and
 * the set ignores duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace pure.utils.memory
{
    public static class RuntimeObject
    {
        private static HashSet<Material> materials = new HashSet<Material>();

        public static Material[] GetMaterials(Renderer rendere)
        {
            // Renderer.materials gives the renderer its own material instances, so each one is
            // recorded for destruction.
            Material[] mtls = rendere.materials;
            for (int i = 0; i < mtls.Length; i++)
            {
                materials.Add(mtls[i]);
            }
            return mtls;
        }

        /// <summary>
        /// 手动把m加入到runtime，这将让它能在需要时可以自动被消毁
        /// </summary>
        /// <param name="m"></param>
        public static void Add(Material m)
        {
            materials.Add(m);
        }

        /// <summary>
        /// 创建一材质球, 它将在需要时可以自动被消毁
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static Material CreateMaterial(Material source)
        {
            Material copy = new Material(source);
            materials.Add(copy);
            return copy;
        }

        public static void Destory()
        {
            foreach (var item in materials)
            {
                // Unity's bool check skips entries that were already destroyed elsewhere.
                if (item)
                {
                    Object.DestroyImmediate(item);
                }
            }
            materials.Clear();
        }
    }
}
