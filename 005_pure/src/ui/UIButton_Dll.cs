/*
 * A clickable button that forwards clicks from a child PButton_Dll to string listeners, passing
 * its own object name. DrawStyle moves the click subscription from the old child to the new one
 * and, when autoSize is on, copies the prefab's size. The base class's text and image lookups then
 * read from that child. OnDestroy unsubscribes and clears all listeners.
 */
using pure.refactor.attributes;
using pure.utils.events.simple;
using pure.utils.input;
using XLua;
using UnityEngine;
using UnityEngine.UI;

namespace pure.ui
{
    public abstract class UIButton_Dll : UIButtonCore,
        IUIClickable,
        IEventDispatcher<string>,
        IEventInvoker,
        ILuaEvent
    {
        [EnumFlag, BlackList]
        public ButtonStatus interactiveType = ButtonStatus.Click;

        private SimpleEvent<string> _events = new SimpleEvent<string>();
        private PButton_Dll _trigger;
        public  bool       autoSize;
        private DrivenRectTransformTracker _track;

        protected override void DrawStyle()
        {
            // Unsubscribing first stops a replaced child from still calling on_click. The new
            // child must be set before the base Draw runs its text style pass, which reads
            // _trigger.
            set_trigger(null);
            base.DrawStyle();
            set_trigger(GetComponentInChildren<PButton_Dll>());
        
            // Clearing releases sizes driven earlier; registering SizeDelta marks the size as
            // controlled by the prefab.
            _track.Clear();
            if (autoSize)
            {
                var v2 = prefab.GetComponent<RectTransform>().rect.size;
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, v2[0]);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, v2[1]);
                _track.Add(prefab, rectTransform, DrivenTransformProperties.SizeDelta);
            }
        }

        protected override Text GetTextField()
        {
            if (!_trigger) return null;
            return _trigger.text;
        }

        protected override LangImage_Dll GetLangImage()
        {
            if (!_trigger) return null;
            return _trigger.lang;
        }
        
        private void set_trigger(PButton_Dll value)
        {
            if (_trigger)
            {
                _trigger.click.RemoveListener(on_click);
            }

            _trigger = value;

            if (_trigger)
            {
                _trigger.click.AddListener(on_click);
            }
        }

        private void on_click(ButtonStatus status)
        {
            if (!IsActive()) return;
            // Clicks are ignored while the element is inactive or when the click status is not
            // among the interactiveType flags.
            if ((interactiveType & status) == 0) return;
            _events.Invoke(name);
        }

        public void AddListener(System.Action<string> action)
        {
            _events.AddListener(action);
        }

        public void RemoveListener(System.Action<string> action)
        {
            _events.RemoveListener(action);
        }

        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        public void AddListener(LuaFunction call)
        {
            _events.AddListener(call.Cast<System.Action<string>>());
        }

        public void RemoveListener(LuaFunction call)
        {
            _events.RemoveListener(call.Cast<System.Action<string>>());
        }

        void IUIClickable.ManualInvoke()
        {
            // Invokes the listeners directly, skipping the active and status checks in on_click.
            _events.Invoke(name);
        }

        protected override void OnDestroy()
        {
            set_trigger(null);
            RemoveAllListeners();
            base.OnDestroy();
        }
    }
}
