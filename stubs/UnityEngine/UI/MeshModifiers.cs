// Unity stand-in: UnityEngine.UI mesh and material modifiers. A Graphic passes its vertices through the
// IMeshModifiers and its material through the IMaterialModifiers on its GameObject.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic m_Graphic;

        protected Graphic graphic
        {
            get { return m_Graphic ? m_Graphic : (m_Graphic = GetComponent<Graphic>()); }
        }

        // switching the effect on or off changes the graphic's vertices
        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public virtual void ModifyMesh(Mesh mesh)
        {
            using (var vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
