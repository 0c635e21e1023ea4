/*
 * Runs child mediators as a navigation stack. Showing a new child pauses the previous top and
 * pushes the new one; hiding the top pops it and resumes the child beneath. Child show and hide
 * events arrive through listeners attached in OnShow and removed in OnHide, so the stack is
 * tracked only while the container is shown. An optional back control hides the top child and is
 * visible only while more than one child is stacked. With closeAsStackEmpty, the container hides
 * itself when the last child pops.
 */
using System.Collections.Generic;
using UnityEngine;
using game.mediator.enums;
using game.mediator.setting;
using pure.ui;
using pure.utils.debug;
using pure.utils.events.simple;
using pure.utils.memory;
namespace game.mediator.child
{
    public class ChildStack : ChildControl
    {

        IUIClickable _backer;
        /// <summary>
        /// When set, back and TryReturn may act on a single stacked child, and back-button
        /// visibility is never changed.
        /// </summary>
        readonly bool _closeAsStackEmpty;
        readonly bool _autoOpenFirstChild;

        public override string name { get; }

        public ChildStack(MediatorCore h, PanelSetting_ChildStack s) : base(h, s)
        {
            _closeAsStackEmpty = s.closeAsStackEmpty;
            _autoOpenFirstChild = s.autoOpenFirstChild;
            if (!string.IsNullOrEmpty(s.control))
            {
                _backer = h.GetUI<IUIClickable>(s.control);
                if (_backer == null)
                {
                    GlobalLogger.Error(string.Format("IUIClickable {0} not found in {1}", s.control, h));
                    return;
                }
                _backer.AddListener(on_click);
            }
            name = s.control;
        }
        void on_click(string m)
        {
            // Example: with two children stacked, back hides the top one. With one, back acts only
            // when closeAsStackEmpty is set, and emptying the stack then hides the container.
            if (_stack.Count == 0 || (!_closeAsStackEmpty && _stack.Count <= 1)) return;
            // Only hides the top; the stack changes in hide_child when that hide is reported to
            // on_child_show_hide.
            _stack.Peek().Hide(null);
            update_backbutton();
        }
        void on_child_show_hide(int t, MediatorCore child)
        {
            switch ((MediatorEventType)t)
            {
                case MediatorEventType.OnShow:
                    show_child(child);
                    break;
                case MediatorEventType.OnHide:
                    hide_child(child);
                    break;
            }
        }
        void show_child(MediatorCore child)
        {
            // Showing a stacked child unwinds to it. For a stack of A, B, C, showing A pops and
            // hides C, then B, then resumes A.
            if (_stack.Contains(child))
            {
                while (_stack.Count > 0)
                {
                    if (_stack.Peek() != child)
                    {
                        _stack.Pop().Hide(null);
                    }
                    else
                    {
                        break;
                    }
                }
                child.Resume();
            }
            else
            {
                if (_stack.Count > 0)
                {
                    _stack.Peek().Pause();
                }
                _stack.Push(child);
            }
            update_backbutton();
        }
        void hide_child(MediatorCore child)
        {
            // Only the top may be hidden; hiding a lower child is logged and leaves the stack
            // unchanged.
            if (_stack.Peek() == child)
            {
                _stack.Pop();
                if (_stack.Count > 0)
                {
                    _stack.Peek().Resume();
                }
                else if (_closeAsStackEmpty)
                {
                    mediator.Hide(null);
                }
            }
            else
            {
                GlobalLogger.Error(string.Format("Mediator Stack: {0} is not a top one ", child));
            }
        }

        /// <summary>
        /// The top is the visible child; the children beneath it have been paused.
        /// </summary>
        Stack<MediatorCore> _stack = new Stack<MediatorCore>();

        void update_backbutton()
        {
            if (_closeAsStackEmpty) return;
            var mb = _backer as MonoBehaviour;
            // !mb covers both a failed cast and a destroyed Unity object.
            if (!mb || mb == null) return;
            GameObjectUtils.SetActive(mb.gameObject, _stack.Count > 1);
        }





    

        public override void OnShow(object obj, object position, ShowHidePhase phase)
        {
            if (showPhase!=phase) return;
            // The first child is pushed directly because its show happens before the listeners are
            // attached, so no show event would reach show_child.
            if (_autoOpenFirstChild && children.Length > 0)
            {
                children[0].Show(obj);
                _stack.Push(children[0]);
            }
            for (int i = 0; i < children.Length; i++)
                children[i].AddListener(on_child_show_hide);
        }

        public override void OnHide(object obj,ShowHidePhase phase)
        {
            if (phase != hidePhase) return;
            for (int i = 0; i < children.Length; i++)
                children[i].RemoveListener(on_child_show_hide);
            while (_stack.Count > 0) _stack.Pop().Hide(null);
        }

        public override void OnPause()
        {
            if (_stack.Count > 0) _stack.Peek().Pause();
        }

        public override void OnResume()
        {
            if (_stack.Count > 0) _stack.Peek().Resume();
        }

        public override void OnInit()
        {
          
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_backer != null)  _backer.RemoveAllListeners();
            _backer = null;
        }


        public override void OpenChild(string n, object arg = null)
        {
         
            for (int i = 0; i < children.Length; i++)
            {
                if(children[i].name==n)
                {
                    // Every child with the name is shown, and each one is pushed through its show
                    // event.
                    children[i].Show(arg);
                }
            }
        }

        public override void OpenChild(int index, object arg = null)
        {
            if (index < 0 || index >= children.Length) return;
            children[index].Show(arg);
        }

        public override bool TryReturn()
        {
            // Returns true only when it hid a top child. With closeAsStackEmpty and one stacked
            // child it returns false, so the last child is never popped here.
            if (_closeAsStackEmpty && _stack.Count<=1)
                return false;
            bool r = _stack.Count > 1;
            if (r)
            {
                _stack.Peek().Hide(null);
            }
            return r;
        }
    }


}
