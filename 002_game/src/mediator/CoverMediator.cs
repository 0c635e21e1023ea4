/*
 * Lua-callable mediator that adds no members to GameMediator.
 */
using XLua;

namespace game.mediator
{
    [LuaCallCSharp]
	public class CoverMediator : GameMediator
    {
	}
}
