/*
 * Lua-callable game mediator whose checkable property always reports true.
 */
using XLua;

namespace game.mediator
{
    [LuaCallCSharp]
	public class BaseMediator : GameMediator
	{
        public override bool checkable
		{
			get { return true; }
		}
	}
}
