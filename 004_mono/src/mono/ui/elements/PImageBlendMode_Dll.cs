using pure.utils.material;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace pure.ui {
    /// <summary>
    /// Draws the graphic on this object with the src/dest blend modes set here, through a copy of
    /// its material.
    /// </summary>
    public abstract class PImageBlendMode_Dll : UIBehaviour, IMaterialModifier {
        public BlendMode src = BlendMode.SrcAlpha;
        public BlendMode dest = BlendMode.OneMinusSrcAlpha;

        private Material _material;

        public Material GetModifiedMaterial(Material baseMaterial) {
            if (!isActiveAndEnabled || !baseMaterial) return baseMaterial;
            if (!_material || _material.shader != baseMaterial.shader) _material = new Material(baseMaterial);
            else _material.CopyPropertiesFromMaterial(baseMaterial);
            _material.SetInt(ShaderProperty.Source, (int)src);
            _material.SetInt(ShaderProperty.Dest, (int)dest);
            return _material;
        }

        protected override void OnEnable() {
            set_dirty();
        }

        protected override void OnDisable() {
            set_dirty();
        }

        private void set_dirty() {
            var graphic = GetComponent<Graphic>();
            if (graphic) graphic.SetMaterialDirty();
        }
    }
}
