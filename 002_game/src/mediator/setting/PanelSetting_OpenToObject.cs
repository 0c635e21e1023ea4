/*
 * Setting that adds MediatorComp_AutoPosition, which forwards the show position to the panel's
 * IAutoPosition.
 */
using game.mediator.comp;
using game.mediator.interfaces;


namespace game.mediator.setting
{
    public class PanelSetting_OpenToObject : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_AutoPosition(mediator, this);
        }
    }
}
