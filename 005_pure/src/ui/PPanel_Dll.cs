/*
 * Abstract UI panel base that exposes its object's name and transform through IUIElement and holds
 * a serialized list of components named multiLangList.
 */
using XLua;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using pure.utils;

namespace pure.ui
{
	[LuaCallCSharp]
	public abstract class PPanel_Dll : UIBehaviour, IUIElement
	{
		public Component[] multiLangList = new Component[0];


		#region IUIElement

		string IUIElement.name
		{
			get { return this.name; }
		}

		Transform IUIElement.transform
		{
			get { return this.transform; }
		}
		#endregion
	}
}
