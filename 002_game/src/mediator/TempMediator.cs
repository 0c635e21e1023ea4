/*
 * GameMediator subtype with no extra behaviour, marked for calls from Lua.
 */
using game.mediator.setting;
using XLua;

namespace game.mediator
{
    [LuaCallCSharp]
    public class TempMediator : GameMediator
    {
    }
}
