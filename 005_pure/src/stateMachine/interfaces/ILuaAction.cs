/*
 * Action implemented in Lua that gets enter, per-update time and exit calls; Dispose is kept out
 * of the XLua binding.
 */
using XLua;

namespace pure.stateMachine.interfaces
{
    [CSharpCallLua]
    public interface ILuaAction
    {
        void onEnter(object ctx, object data);

        void onUpdate(object ctx, double now);

        void onExit(object ctx);

        [BlackList]
        void Dispose();
    }
}
