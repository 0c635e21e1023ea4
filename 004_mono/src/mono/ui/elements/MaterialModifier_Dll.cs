using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace pure.ui {
    /// <summary>
    /// Draws the graphic on this object through a copy of its material whose properties
    /// set_properties sets; the graphic rebuilds its material when this is enabled or disabled.
    /// </summary>
    public abstract class MaterialModifier_Dll : UIBehaviour, IMaterialModifier {
        private Material _material;

        /// <summary>
        /// False leaves the base material as it is.
        /// </summary>
        protected virtual bool modifies => true;

        protected abstract void set_properties(Material material);

        public Material GetModifiedMaterial(Material baseMaterial) {
            if (!isActiveAndEnabled || !baseMaterial || !modifies) return baseMaterial;
            if (!_material || _material.shader != baseMaterial.shader) _material = new Material(baseMaterial);
            else _material.CopyPropertiesFromMaterial(baseMaterial);
            set_properties(_material);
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
