/*
 * Root dialog node whose Lua table is a one-based array of its children's tables, in child order.
 */
using pure.lua;
using XLua;

namespace game.ai.dialog {
	public sealed class DialogRoot : DialogBase {

		override public LuaTable ToLua() {
			var tb = LuaManager.NewTable();
			for (int i = 0; i < numChildren; i++) {
				tb.Set(i + 1, GetChildAt(i).ToLua());
			}
			return tb;
		}
	}
}
