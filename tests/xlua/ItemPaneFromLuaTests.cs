// The game's Lua building a list view: a GameObject made with its component type (typeof, params
// Type[]), and the UIItemPane filled from a Lua table through ItemPane_Dll's generated wrap.
using mono.ui.controls;
using mono.ui.elements;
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

		// hotfix's UIDataPane over a ScrollView, rows of 40 px: the same table handed back from Lua
		// is found in the list and brought to the top
		[Fact]
		public void LuaScrollsTheUIDataPaneToATableOfItsList()
		{
			var pane = tests.game.DataPanes.Make();
			XLuaRegister.Init();
			using (var env = new LuaEnv())
			{
				env.Global.Set("pane", pane);
				env.DoString("items = {} for i = 1, 20 do items[i] = { name = 'item' .. i } end pane:SetList(items)");
				PlayerLoopStandIn.Step();
				PlayerLoopStandIn.Step();
				env.DoString("pane:ScrollTo(items[16])");
				PlayerLoopStandIn.Step();
				Assert.Equal(600f, pane.GetComponentInChildren<ScrollView>().content.anchoredPosition.y, 2);
			}
		}
	}
}
