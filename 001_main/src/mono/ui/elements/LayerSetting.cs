/*
 * Declares an empty sealed subclass of LayerSetting_Dll in the mono.ui.elements namespace.
 */
using pure.ui;

using UnityEngine;

namespace mono.ui.elements
{
	public sealed class LayerSetting : LayerSetting_Dll
	{
		
	}
}
