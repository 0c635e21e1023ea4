/*
 * Logs a message on each camera pre-render, including in edit mode.
 */
using UnityEngine;

namespace game.mono.screen
{
	[ExecuteInEditMode]
	public abstract class PreRenderAction_Dll : MonoBehaviour
	{
		protected void OnPreRender()
		{
			Debug.Log("on pre render");
		}
	}
}
