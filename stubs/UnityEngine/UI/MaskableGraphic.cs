// Unity stand-in: UnityEngine.UI.MaskableGraphic, a Graphic that a Mask above it clips: its material is
// swapped for a stencil copy (StencilMaterial) at the depth of the masks over it.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic, IMaterialModifier
    {
        [System.NonSerialized] protected bool m_ShouldRecalculateStencil = true;
        [System.NonSerialized] protected Material m_MaskMaterial;
        [System.NonSerialized] protected int m_StencilValue;
        [SerializeField] bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                if (m_Maskable == value) return;
                m_Maskable = value;
                m_ShouldRecalculateStencil = true;
                SetMaterialDirty();
            }
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            if (m_ShouldRecalculateStencil)
            {
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, MaskUtilities.FindRootSortOverrideCanvas(transform)) : 0;
                m_ShouldRecalculateStencil = false;
            }
            // a graphic that is itself a mask draws the mask's stencil, not a clipped copy
            var ownMask = GetComponent<Mask>();
            if (m_StencilValue == 0 || (ownMask != null && ownMask.IsActive()))
                return baseMaterial;
            var clipped = StencilMaterial.Add(baseMaterial, (1 << m_StencilValue) - 1, Rendering.StencilOp.Keep,
                Rendering.CompareFunction.Equal, Rendering.ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = clipped;
            return m_MaskMaterial;
        }

        protected override void OnEnable()
        {
            m_ShouldRecalculateStencil = true;
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = null;
            base.OnDisable();
        }
    }
}
