/*
 * Setting that names the Lua file whose create entry builds the table MediatorComp_Lua drives
 * through the panel lifecycle.
 */
using game.mediator.comp;
using game.mediator.setting;
using game.mediator.interfaces;

using XLua;
using pure.lua;

namespace game.mediator.setting
{
    public class PanelSetting_Lua : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_Lua(mediator, this);
        }
        public string luaFile;
    }
}
