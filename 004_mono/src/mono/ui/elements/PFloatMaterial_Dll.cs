using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace pure.ui {
    /// <summary>
    /// Draws the graphic on this object through a copy of its material whose float property is
    /// set to value.
    /// </summary>
    public abstract class PFloatMaterial_Dll : UIBehaviour, IMaterialModifier {
        public string property;
        public float value;

        private Material _material;

        public Material GetModifiedMaterial(Material baseMaterial) {
            if (!isActiveAndEnabled || !baseMaterial || string.IsNullOrEmpty(property)) return baseMaterial;
            if (!_material || _material.shader != baseMaterial.shader) _material = new Material(baseMaterial);
            else _material.CopyPropertiesFromMaterial(baseMaterial);
            _material.SetFloat(property, value);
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
