/*
 * Switches a button between normal and grayed states. SetValue passes the flag to each attached
 * GrayComponent and sets interactable on the first Selectable found on this object or its
 * children. GetValue returns the last flag set.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace dl.UI
{
	public class GrayButton : UIBehaviour, IValueField<bool>
	{
        public GrayComponent[] components;
		bool m_isNotGray = true;
		Selectable m_selectable;

		/// <summary>
		/// true means normal and clickable; false grays the parts and disables input.
		/// </summary>
		public void SetValue(bool val)
		{
            m_selectable = gameObject.GetComponentInChildren<Selectable>();
			m_isNotGray = val;
			for(int i=0; i<components.Length; i++)
			{
				IValueField<bool> valueComponent = components[i];
				// Empty slots in the components array are skipped.
				if(valueComponent != null)
				{
                    valueComponent.SetValue(val);
				}
			}
            m_selectable.interactable = val;
		}

		public bool GetValue()
		{
			return m_isNotGray;
		}
	}

}
