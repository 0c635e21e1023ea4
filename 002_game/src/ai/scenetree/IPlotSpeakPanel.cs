/*
 * Plot panel that also takes a Lua table for talk and reports its panel name.
 */
using XLua;

namespace game.ai.scenetree
{
    [CSharpCallLua]
    public interface IPlotSpeakPanel : IPlotPanel
    {
        void talk(LuaTable tb);
        string getPanel();
    }
}
