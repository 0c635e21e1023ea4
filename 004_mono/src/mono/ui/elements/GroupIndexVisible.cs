/*
 * Lua-callable sealed subclass of GroupIndexVisible_Dll, declaring no members.
 */
using game.ui;
using XLua;

namespace mono.ui.elements {
    [LuaCallCSharp]
    public sealed class GroupIndexVisible : GroupIndexVisible_Dll {
    }
}
