/*
 * Lua table cast target: gives a panel name, shows text and hides.
 */
using System.Diagnostics.CodeAnalysis;
using XLua;

namespace dl.ai.scene
{
	[SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
	[CSharpCallLua]
	public interface IPlotAnnouncePanel
	{
		string getPanel();
		void show(string str);
		void hide();
	}
}
