/*
 * Four Lua-visible speak phases, with ordinals 0 to 3 from Normal to Yes.
 */
using pure.lua;

namespace game.ai.scenetree
{
    [LuaNameSpace]
    public enum SpeakPhase
    {
        Normal,
        Back,
        Close,
        Yes
    }
}
