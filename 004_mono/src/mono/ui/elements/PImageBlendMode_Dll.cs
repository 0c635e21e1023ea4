using pure.utils.material;
using UnityEngine;
using UnityEngine.Rendering;

namespace pure.ui {
    /// <summary>
    /// Draws the graphic on this object with the src/dest blend modes set here, through a copy of
    /// its material.
    /// </summary>
    public abstract class PImageBlendMode_Dll : MaterialModifier_Dll {
        public BlendMode src = BlendMode.SrcAlpha;
        public BlendMode dest = BlendMode.OneMinusSrcAlpha;

        protected override void set_properties(Material material) {
            material.SetInt(ShaderProperty.Source, (int)src);
            material.SetInt(ShaderProperty.Dest, (int)dest);
        }
    }
}
