/*
 * Turns the Always shader pass on or off for materials whose shader name contains Skinnable or
 * equals one of two diffuse shaders. The pass is enabled only when occlusion is requested and the
 * material has the OCCLUSION_ON keyword.
 */
using System.Collections.Generic;
using pure.utils.material;
using UnityEngine;

namespace game.ai.entity
{
    public static class MaterialUtils
    {
        static bool validate(this Shader sh)
        {
            var sn = sh.name;
            return sn.Contains("Skinnable") ||
                   sn == "Pure/Toon/Diffuse" ||
                   sn == "Pure/Sequence/Diffuse";
        }

        public static void SetOcclusion(IList<Material> materials, bool on)
        {
            // Null or empty lists are ignored, and destroyed materials are skipped.
            if (materials == null || materials.Count == 0) return;

            for (var i = 0; i < materials.Count; i++)
            {
                var mat = materials[i];
                if (!mat)
                    continue;
                var sh = mat.shader;

                if (sh && sh.validate())
                {
                    // When on is true but the keyword is off, the pass is disabled, just as when
                    // on is false.
                    var x = on && mat.IsKeywordEnabled("OCCLUSION_ON");
                    mat.SetShaderPassEnabled("Always", x);
                }
            }
        }

        public static void SetOcclusion(Material mat, bool on)
        {
            if (!mat)
                return;

            var sh = mat.shader;

            if (sh && sh.validate())
            {
                var x = on && mat.IsKeywordEnabled("OCCLUSION_ON");
                mat.SetShaderPassEnabled("Always", x);
            }
        }
    }
}
