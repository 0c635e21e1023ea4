using UnityEngine;

namespace pure.ui {
    /// <summary>
    /// Draws the graphic on this object through a copy of its material whose float property is
    /// set to value.
    /// </summary>
    public abstract class PFloatMaterial_Dll : MaterialModifier_Dll {
        public string property;
        public float value;

        protected override bool modifies => !string.IsNullOrEmpty(property);

        protected override void set_properties(Material material) {
            material.SetFloat(property, value);
        }
    }
}
