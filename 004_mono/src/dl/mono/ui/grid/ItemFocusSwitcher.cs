/*
 * Concrete item focus switcher component, adding nothing to its base.
 */
using game.ui;

namespace dl.mono.ui.grid
{
	public sealed class ItemFocusSwitcher : ItemFocusSwitcher_Dll
	{
		
	}
}
