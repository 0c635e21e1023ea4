/*
 * Lua-implemented callback that receives an int code and a MediatorCore.
 */
using XLua;

namespace game.mediator
{
    [CSharpCallLua]
    public delegate void MediatorEvent(int t, MediatorCore c);
}
