/*
 * Sets the alpha of the UI Graphics on this object, and of its children when includeChildren is
 * set, while keeping each graphic's RGB. Awake applies the serialized m_alpha once, and SetValue
 * stores a new alpha and applies it again.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.UI;

namespace dl.UI
{
    [ExecuteAlways]
    public class UITransparent : MonoBehaviour, IValueField<float>
    {
        public float m_alpha = 1;

        public bool includeChildren = true;

        GrayButton m_grayButton;

        private void Awake()
        {
            Graphic[] allGraphics;
            if (includeChildren)
            {
                // Only graphics found at this moment change, so children added later keep their
                // own alpha until SetValue runs.
                allGraphics = GetComponentsInChildren<Graphic>();
            }
            else
            {
                allGraphics = GetComponents<Graphic>();
            }

            foreach (Graphic graphic in allGraphics)
            {
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, m_alpha);
            }
        }

        public void SetValue(float val)
        {
            // The search runs again on each call, so the children present at that time get the new
            // alpha.
            m_alpha = val;
            Graphic[] allGraphics;
            if (includeChildren)
            {
                allGraphics = GetComponentsInChildren<Graphic>();
            }
            else
            {
                allGraphics = GetComponents<Graphic>();
            }
            foreach (Graphic graphic in allGraphics)
            {
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, m_alpha);
            }
            
        }

        public float GetValue()
        {
            return m_alpha;
        }

    }


}
