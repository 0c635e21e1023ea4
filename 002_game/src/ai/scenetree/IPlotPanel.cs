/*
 * Lua-implemented plot panel: show takes a plot id and two flags, and hide takes nothing.
 */
using XLua;

namespace game.ai.scenetree
{
    [CSharpCallLua]
    public interface IPlotPanel
    {
        void show(int plotId, bool canQuick, bool canProcess);
        void hide();
    }
}
