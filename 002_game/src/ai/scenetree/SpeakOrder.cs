/*
 * Lua-visible ordering choice, with Squence as 0 and Random as 1.
 */
using pure.lua;

namespace game.ai.scenetree
{
    [LuaNameSpace]
    public enum SpeakOrder
    {
        Squence,
        Random
    }
}
