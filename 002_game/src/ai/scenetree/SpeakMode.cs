/*
 * Lua-visible speak mode: Normal is 0 and Selected is 1.
 */
using pure.lua;

namespace game.ai.scenetree
{
    [LuaNameSpace]
    public enum SpeakMode
    {
        Normal,
        Selected
    }
}
