// The game's Lua building a list view: a GameObject made with its component type (typeof, params
// Type[]), and the UIItemPane filled from a Lua table through ItemPane_Dll's generated wrap.
using mono.ui.controls;
using UnityEngine;
using XLua;
using Xunit;

namespace tests.xlua
{
	[Collection("UnityPlayerLoop")]
	public class ItemPaneFromLuaTests
	{
		[Fact]
		public void LuaFillsTheUIItemPaneWithATable()
		{
			PlayerLoopStandIn.Reset();
			XLuaRegister.Init();
			using (var env = new LuaEnv())
			{
				var pane = env.DoString<UIItemPane>(@"
					local T = typeof(CS.mono.ui.controls.UIItemPane)
					local pane = CS.UnityEngine.GameObject('list', T):GetComponent(T)
					pane:SetList({ 'sword', 'shield' })
					return pane");
				Assert.Equal(2, pane.length);
			}
		}
	}
}
