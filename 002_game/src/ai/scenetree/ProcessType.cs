/*
 * Lua-visible process choice: Next is 0 and QuickComplete is 1.
 */
using pure.lua;

namespace game.ai.scenetree
{
    [LuaNameSpace]
    public enum ProcessType
    {
        Next,
        QuickComplete
    }
}
