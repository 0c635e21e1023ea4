using UnityEngine.UI;

namespace pure.ui {
    /// <summary>
    /// Base of the UIParticleSystem component, a graphic in the UI. Nothing reads or calls a
    /// member of its own, so it adds none to MaskableGraphic.
    /// </summary>
    public abstract class UIParticleSystem_Dll : MaskableGraphic {
    }
}
