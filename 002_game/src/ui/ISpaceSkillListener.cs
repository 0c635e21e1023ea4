/*
 * Completion callback that Lua can implement, bound through XLua's CSharpCallLua.
 */
using XLua;

namespace game.ui
{

    [CSharpCallLua]
    public interface ISpaceSkillListener
    {
        void onComplete();
    }
}
