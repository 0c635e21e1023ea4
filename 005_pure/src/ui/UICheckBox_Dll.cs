/*
 * A check box that mirrors its selected state onto a child PToggle_Dll and raises two events
 * carrying the object's name: toggle changes with the new bool, and clicks. _selected is kept
 * locally so the state survives while no toggle is attached. Set moves both subscriptions to the
 * newly found toggle and pushes the kept state into it. The same state is exposed as a bool value
 * and as a two-entry selectable container.
 */
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
    public abstract class UICheckBox_Dll : UIButtonCore,
        IUIClickable, IEventDispatcher<string>, IEventInvoker, ILuaEvent,
        IUIChangable<bool>, IEventDispatcher<string, bool>, IValueField<bool>, ISelectableContainer,
        IUIElement, IUIChangable
    {
        private PToggle_Dll _trigger;
        private SimpleEvent<string, bool> _onToggle = new SimpleEvent<string, bool>();
        private SimpleEvent<string> _click = new SimpleEvent<string>();

        private bool _selected;

        /// <summary>
        /// Reads the toggle itself and is false when there is no toggle, whereas selected returns
        /// the cached value.
        /// </summary>
        public bool isOn => _trigger && _trigger.isOn;
        
        public bool selected
        {
            get { return _selected; }
            set
            {
                // Does not invoke _onToggle itself; listeners hear only what the toggle reports.
                _selected = value;
                if (_trigger) _trigger.isOn = value;

            }
        }

        protected override void DrawStyle()
        {
            Set(null);
            base.DrawStyle();
            Set(GetComponentInChildren<PToggle_Dll>());
        }

        private void Set(PToggle_Dll val)
        {
            if (_trigger)
            {
                _trigger.onValueChanged.RemoveListener(on_toggle);
                _trigger.onClick.RemoveListener(on_click);
            }

            _trigger = val;
            if (!_trigger) return;
            _trigger.onValueChanged.AddListener(on_toggle);
            _trigger.onClick.AddListener(on_click);
            // Pushed after subscribing, so the new toggle starts with the state kept while none
            // was attached.
            _trigger.isOn = _selected;
        }

        private void on_toggle(bool val)
        {
            _selected = val;
            _onToggle.Invoke(name, val);
        }

        private void on_click()
        {
            _click.Invoke(name);
        }

        public void AddListener(System.Action<string,bool> action)
        {
            _onToggle.AddListener(action);
        }

        public void RemoveListener(System.Action<string, bool> action)
        {
            _onToggle.RemoveListener(action);
        }

        public void RemoveAllListeners()
        {
            _onToggle.RemoveAllListeners();
            _click.RemoveAllListeners();
        }

        public void AddListener(System.Action<string> action)
        {
            _click.AddListener(action);
        }

        public void RemoveListener(System.Action<string> action)
        {
            _click.RemoveListener(action);
        }

        public void AddListener(LuaFunction call)
        {
            // Lua listeners go to the toggle event, not to clicks.
            _onToggle.AddListener(call.Cast<System.Action<string, bool>>());
        }

        public void RemoveListener(LuaFunction call)
        {
            _onToggle.RemoveListener(call.Cast<System.Action<string, bool>>());
        }


        void IUIClickable.ManualInvoke()
        {
            // Flips the state and then raises the click event, even when no toggle is attached.
            _selected = !_selected;
            if (_trigger) _trigger.isOn = _selected;
            _click.Invoke(name);
        }


        protected override void OnDestroy()
        {
            Set(null);
            RemoveAllListeners();
            base.OnDestroy();
        }

        void IValueField<bool>.SetValue(bool val)
        {
            selected = val;
        }

        bool IValueField<bool>.GetValue()
        {
            return selected;
        }


        #region ISelectableContainer

        public int selectedIndex
        {
            get { return _selected ? 1 : 0; }
            // Index 1 means selected; any other number, such as 2 or -1, deselects.
            set { selected = value == 1; }
        }

        public int length
        {
            // Always two entries: unselected and selected.
            get { return 2; }
        }

        #endregion
    }
}
