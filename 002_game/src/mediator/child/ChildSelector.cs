/*
 * Links child mediators to a selectable container so that its selected index decides which single
 * child is visible. Container selection changes, the selectedIndex setter and OpenChild all end in
 * index_view, which hides the previous child and shows the new one. _current records which child
 * is shown. If the container is not found, the constructor logs and returns before name is set and
 * the listener is added, so later calls expect _tab to exist.
 */
using game.mediator.enums;
using game.mediator.setting;
using pure.ui;
using pure.utils.debug;
using pure.utils.events.simple;
namespace game.mediator.child
{
    public class ChildSelector : ChildControl
    {
        ISelectableContainer _tab;
        MediatorCore _current;
        /// <summary>
        /// Child index used when the container reports no selection (a negative index).
        /// </summary>
        readonly int _start;

        public int selectedIndex
        {
            get { return _tab.selectedIndex; }
            // Goes through set_index, so assigning the index that is already selected does
            // nothing.
            set { set_index(value, null); }
        }

        public override string name { get; }

        public ChildSelector(MediatorCore h, PanelSetting_ChildSelect s) : base(h, s)
        {
            _tab = h.GetUI<ISelectableContainer>(s.control);
            _start = s.start;
            if (_tab == null)
            {
                pure.utils.debug.GlobalLogger.Error(string.Format("SelectableContainer {0} not found in {1}", s.control, h));
                return;
            }
            name = s.control;
            _tab.AddListener(on_select_change);
        }
        /// <summary>
        /// The passed name is ignored; the view reads selectedIndex from the container instead.
        /// </summary>
        void on_select_change(string n)
        {
            index_view(null);
        }


        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            if (showPhase != phase) return;
            index_view(obj);
        }

        public override void OnHide(object obj, ShowHidePhase phase)
        {
            if (phase != hidePhase) return;
            if(_current!=null)
            {
                _current.Hide(obj);
            }
            // Cleared so the next show treats its child as new and shows it.
            _current = null;
        }
       

        public override void OnInit()
        {
          
        }

        public override void OnPause()
        {
            if (_current != null) _current.Pause();
        }

        public override void OnResume()
        {
            if (_current != null) _current.Resume();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_tab != null) _tab.RemoveListener(on_select_change);
        }

        public override void OpenChild(string n, object arg = null)
        {
            for (int i = 0; i < children.Length; i++)
            {
                if(children[i].name==n)
                {
                    set_index(i, arg);
                    return;
                }
            }
        }

        public override void OpenChild(int index, object arg = null)
        {
            set_index(index, arg);
        }

        void set_index(int index,object arg=null)
        {
            // Selecting the already selected index is ignored, so its arg is not passed on.
            if(_tab.selectedIndex!=index)
            {
                _tab.selectedIndex = index;
                index_view(arg);
            }
        }
        void index_view(object obj)
        {
            
            int index = _tab.selectedIndex;
            // Example: with selectedIndex -1 and _start 0, child 0 is shown. An index past the
            // children makes GetChildAt return null, so the current child is hidden and nothing is
            // shown.
            if (index < 0) index = _start;
            var current = GetChildAt(index);
            // Reselecting the same child calls Show again with the new argument instead of hiding
            // it first.
            if(_current==current)
            {
                if (_current!=null)
                {
                    _current.Show(obj);
                }
                return;
            }
            if (_current != null) _current.Hide(null);
            _current = current;
            if (_current != null) _current.Show(obj);
            
        }
        /// <summary>
        /// 当前选中节点
        /// </summary>
        public MediatorCore GetCurrent()
        {
            return _current;
        }
    }
}
