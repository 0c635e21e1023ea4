/*
 * Defines a base type for parts that can be grayed through Unity's IMaterialModifier hook, plus an
 * image implementation. GrayImage.SetValue stores the flag, finds an IImage on itself or its
 * children and marks its material dirty. While the flag is false, GetModifiedMaterial returns a
 * copy of the base material using grayMaterial's shader. At most one copy is held, and it is
 * destroyed on the next rebuild or in OnDestroy.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace dl.UI
{
    public abstract class GrayComponent : UIBehaviour, IValueField<bool>, IMaterialModifier
    {
        public abstract void SetValue(bool val);

        public abstract bool GetValue();

        public abstract Material GetModifiedMaterial(Material baseMaterial);
	}

    public class GrayImage : GrayComponent
    {
        bool m_isNotGray = true;
        pure.ui.IImage m_image;
        Material m_grayMaterialInstance;

        public Material grayMaterial;
        public override void SetValue(bool val)
        {
            m_image = gameObject.GetComponentInChildren<pure.ui.IImage>();
            m_isNotGray = val;
            m_image.SetMaterialDirty();
        }

        public override bool GetValue()
        {
            return m_isNotGray;
        }

        public override Material GetModifiedMaterial(Material baseMaterial)
        {   
            // Before the first SetValue, m_image is null, so the base material passes through
            // unchanged.
            if(m_image == null || GetValue())
            {
                return baseMaterial;
            }
            // Each rebuild makes a fresh copy, so the previous copy is destroyed first rather than
            // left alive.
            if (m_grayMaterialInstance != null)
            {
                Destroy(m_grayMaterialInstance);
            }
            Material newMaterial = new Material(baseMaterial);
            newMaterial.shader = grayMaterial.shader;
            m_grayMaterialInstance = newMaterial;
            // The flag is false at this point, so the new copy is the one returned.
            baseMaterial = GetValue()? baseMaterial : newMaterial;
			return baseMaterial;
		}

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_grayMaterialInstance != null)
            {
                Destroy(m_grayMaterialInstance);
                m_grayMaterialInstance = null;
            }
        }
    }
}
