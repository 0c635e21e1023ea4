/*
 * Setting for the outside-touch closer. policy selects which touch events close the panel, release
 * outside by default, and exceptions lists panel names that block closing.
 */
using game.mediator.comp;
using game.mediator.enums;
using game.mediator.setting;
using game.mediator.interfaces;

namespace game.mediator.setting
{
    public class PanelSetting_AutoClose : PanelCompCore
    {

        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_AutoCloser(mediator, this);
        }
        public ClosePolicy policy = ClosePolicy.CloseAsReleaseOutSide;

        public string[] exceptions;
    }
}
