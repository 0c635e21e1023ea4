/*
 * Mediator component hooks for init, show and hide (both taking a ShowHidePhase), pause, resume
 * and destroy, plus an iterator-returning Call over a Lua table.
 */
using System.Collections;
using XLua;

namespace game.mediator.interfaces
{
    public interface IMediatorComponent
    {
        void OnShow(object obj, object position, enums.ShowHidePhase phase);
        void OnHide(object obj, enums.ShowHidePhase phase);
        void OnInit();
        void OnDestroy();
        void OnPause();
        void OnResume();

        IEnumerator Call(LuaTable data);
    }
}
