/*
 * Callback implemented in Lua; the BlackList attribute keeps Dispose out of the XLua binding.
 */
using XLua;

namespace pure.lua
{
    [CSharpCallLua]
    public interface ILuaActionCallBack
    {
        void onComplete();

        [BlackList]
        void Dispose();
    }
}
