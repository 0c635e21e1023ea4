/*
 * Setting for a panel that hides itself duration seconds after its show phase, through
 * MediatorComp_Duration.
 */
using game.mediator.comp;
using game.mediator.setting;
using game.mediator.interfaces;

namespace game.mediator.setting
{
    public class PanelSetting_Duration : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_Duration(mediator, this);
        }
        public float duration;
    }
}
