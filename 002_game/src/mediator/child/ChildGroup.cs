/*
 * Treats all configured child mediators as one group. Showing, hiding, pausing and resuming the
 * container does the same to every child in order. OnInit and both OpenChild overloads do nothing,
 * so no child can be opened on its own.
 */
using game.mediator.enums;
using game.mediator.setting;
using pure.ui;
using pure.utils.events.simple;
namespace game.mediator.child
{
    public class ChildGroup : ChildControl
    {
        internal const string NAME = "child_group";
        public override string name
        {
            get { return NAME; }
        }
        public ChildGroup(MediatorCore h, PanelSetting_Container s) : base(h, s)
        {
        }

      
        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            // Children are shown once, in the configured showPhase; other phases pass through
            // untouched.
            if (phase == showPhase)
            {
                for (int i = 0, imax = children.Length; i < imax; i++)
                    children[i].Show(obj, position);
            }
        }

        public override void OnHide(object obj, ShowHidePhase phase)
        {
            // Hides only in the BeforeFade phase, whatever hidePhase is configured.
            if (phase != ShowHidePhase.BeforeFade) return;
            for (int i = 0, imax = children.Length; i < imax; i++)
                children[i].Hide(obj);
        }

        /// <summary>
        /// Pause and resume reach every child, whether or not it is currently shown.
        /// </summary>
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

        public override void OnInit()
        {
           
        }
        public override void OpenChild(string n, object arg = null)
        {
            
        }
        public override void OpenChild(int index, object arg = null)
        {
            
        }
    }
}
