/*
 * An invisible Graphic that draws no mesh yet accepts raycasts everywhere in its rect, so it can
 * catch pointer input.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
	public abstract class PTouchableRect_Dll : Graphic, ICanvasRaycastFilter
	{
		//prevent draw vertices
		protected override void OnPopulateMesh(VertexHelper vh)
		{
		}

		protected override void UpdateGeometry()
		{
		}

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return true;
		}
	}
}
