/*
 * Top node of the panel tree; PanelManager.ParseRoot expects only module children under it.
 */
using game.mediator.setting;

namespace game.mediator.setting
{
    public class PanelSetting_Root : PanelTreeCore
    {

    }
}
