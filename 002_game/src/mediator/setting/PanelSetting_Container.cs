/*
 * Settings for panels that hold child panels. Each concrete kind builds a different child
 * component: ChildGroup, ChildManual, ChildSelector or ChildStack. PanelSetting_Panel treats a
 * panel under a container as not main. The select and stack kinds add a control name; select also
 * adds a start value, and stack adds flags for closing when its stack empties and for opening its
 * first child automatically.
 */
using game.mediator.child;

namespace game.mediator.setting
{
    public abstract class PanelSetting_Container : PanelCompCore
    {    }     

    public class PanelSetting_ChildNormal : PanelSetting_Container
    {
        public override interfaces.IMediatorComponent Create(MediatorCore mediator)
        {
            return new ChildGroup(mediator, this);
        }
    }

    public class PanelSetting_ChildManual : PanelSetting_Container
    {
        public override interfaces.IMediatorComponent Create(MediatorCore mediator)
        {
            return new ChildManual(mediator, this);
        }
    }
   
    public class PanelSetting_ChildSelect : PanelSetting_Container
    {
        public override interfaces.IMediatorComponent Create(MediatorCore mediator)
        {
            return new ChildSelector(mediator, this);
        }
        public string control;
        public int start;
    }

    public class PanelSetting_ChildStack : PanelSetting_Container
    {
        public override interfaces.IMediatorComponent Create(MediatorCore mediator)
        {
            return new ChildStack(mediator, this);
        }
        public string control;
        public bool closeAsStackEmpty;
        public bool autoOpenFirstChild;
    }
}
