/*
 * Setting for the culling component; mode combines the PanelCulling flags for hiding views below,
 * hiding the scene and singleton.
 */
using game.mediator.comp;
using game.mediator.enums;
using game.mediator.interfaces;


namespace game.mediator.setting
{
    public class PanelSetting_Cull : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_Culling(mediator, this);
        }
        public PanelCulling mode;
    }
}
