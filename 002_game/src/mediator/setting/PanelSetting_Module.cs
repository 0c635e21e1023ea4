/*
 * Tree node that groups panels under the root; PanelManager parses its children as panels.
 */
using game.mediator.setting;

namespace game.mediator.setting
{
    public class PanelSetting_Module : PanelTreeCore
    {
        public string module;
    }
}
