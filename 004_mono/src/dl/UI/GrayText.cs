/*
 * Grays out the PText_Dll under this GameObject by giving it a copy of its material that uses
 * grayMaterial's shader. SetValue stores the flag and marks the text's material dirty.
 */
using pure.ui;
using UnityEngine;

namespace dl.UI
{
    public class GrayText : GrayComponent
    {
        bool                  m_isNotGray = true;
        PText_Dll m_pTextDll;
        
        public Material grayMaterial;
        Material m_grayMat;

        /// <summary>
        /// A value of true means not gray; the text component is looked up again on every call.
        /// </summary>
        public override void SetValue(bool val)
        {
            m_pTextDll       = gameObject.GetComponentInChildren<PText_Dll>();
            m_isNotGray = val;
            m_pTextDll.SetMaterialDirty();
        }

        public override bool GetValue()
        {
            return m_isNotGray;
        }

        /// <summary>
        /// 让PText使用此材质 即PText置灰
        /// </summary>
        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            // Before the first SetValue no text is cached, so the base material passes through
            // unchanged.
            if (m_pTextDll == null)
            {
                return baseMaterial;
            }
            
            // The previous copy is destroyed before a new one is made, so one gray copy is kept at
            // a time; when the flag is true the copy is still made but the base material is
            // returned.
            if (m_grayMat != null)
            {
                Object.Destroy(m_grayMat);
            }
            var grayMat      = m_grayMat = new Material(baseMaterial);
            grayMat.shader = grayMaterial.shader;

            baseMaterial = GetValue() ? baseMaterial : grayMat;

            return baseMaterial;
        }
    }
}
