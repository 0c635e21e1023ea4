/*
 * Keeps at most one configured child open at a time, chosen by the caller through OpenChild by
 * index or by name. Showing the container opens no child by itself. Hiding, pausing and resuming
 * are forwarded to every child.
 */
using game.mediator.enums;
using game.mediator.setting;
namespace game.mediator.child
{
    public class ChildManual : ChildControl
    {
        internal const string NAME = "child_manual";
        public override string name
        {
            get { return NAME; }
        }

        public ChildManual(MediatorCore h, PanelSetting_Container s) : base(h, s)
        {
        }

       
        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
          
        }

        public override void OnHide(object obj, ShowHidePhase phase)
        {
            // Children are hidden only in the configured hidePhase.
            if (phase != hidePhase) return;
            for (int i = 0, imax = children.Length; i < imax; i++)
                children[i].Hide(obj);
        }

        public override void OnInit()
        {
           
        }

        public override void OnPause()
        {
            for (int i = 0, imax = children.Length; i < imax; i++)
                children[i].Pause();
        }

        public override void OnResume()
        {
            for (int i = 0, imax = children.Length; i < imax; i++)
                children[i].Resume();
        }

      

        /// <summary>
        /// Every other child is hidden before the target is shown. For index 2 of 4 children,
        /// children 0, 1 and 3 get Hide(null) and then child 2 gets Show. An out-of-range index
        /// hides all children and shows none.
        /// </summary>
        public override void OpenChild(int index, object obj = null)
        {
            MediatorCore mc = null;
            for (int i = 0; i < children.Length; i++)
            {
                if(i==index)
                {
                    mc = children[i];
                }
                else
                {
                    this.children[i].Hide(null);
                }
            }
            if(mc!=null)
            {
                mc.Show(obj);
            }
        }

        /// <summary>
        /// With duplicate names, only the last matching child is shown and earlier matches are
        /// neither hidden nor shown. An unknown name hides every child.
        /// </summary>
        public override void OpenChild(string index, object obj = null)
        {
            MediatorCore mc = null;
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].name != index)
                {
                    this.children[i].Hide(null);
                }
                else
                {
                    mc = children[i];
                }
            }
            if (mc != null)
            {
                mc.Show(obj);
            }
        }
    }
}
