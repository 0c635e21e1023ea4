/*
 * Selectable that raises a string event carrying its GameObject name when it is clicked with the
 * left button or submitted while active and interactable. Listeners are either C# delegates or Lua
 * functions cast to Action<string>. ManualInvoke raises the same event without any checks.
 * OnDestroy clears all listeners, and a left-button pointer down plays the sound.
 */
using pure.utils.debug;
using pure.utils.events.simple;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{ 
    /// <summary>
    /// 响应为lua静态事件
    /// </summary>
    public class PClickable_Dll : Selectable, IPointerClickHandler, IUIClickable, IEventDispatcher<string>, IEventInvoker, ILuaEvent, IUIElement
    {
        /// <summary>
        /// Its payload is this component's name, so one listener can tell sources apart by name.
        /// </summary>
        private SimpleEvent<String> _events = new SimpleEvent<String>();

        public AudioSource sound;

        /// <summary>
        /// Empty sealed subclass with no members of its own.
        /// </summary>
        public sealed class Runtime : PClickable_Dll
        {
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left)
                return;
            Press();
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            _events.Invoke(this.name);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            // Raises the event before showing the pressed state.
            Press();
            DoStateTransition(SelectionState.Pressed, false);
        }
        private void play_sound(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            UIManager.PlaySound(sound);
        }
        public override void OnPointerDown(PointerEventData eventData)
        {
            // The sound is played before base processing and depends only on the button, not on
            // interactability.
            play_sound(eventData);
            base.OnPointerDown(eventData);
        }

        #region lua 事件 
        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }
        public void AddListener(Action<string> action)
        {
            _events.AddListener(action);
        }
        public void AddListener(LuaFunction call)
        {
            // The Lua function is cast to Action<string> so that both kinds of listener share one
            // event.
            _events.AddListener(call.Cast<Action<String>>());
        }
        public void RemoveListener(LuaFunction call)
        {
            _events.RemoveListener(call.Cast<Action<String>>());
        }
        public void RemoveListener(Action<string> action)
        {
            _events.RemoveListener(action);
        }
        #endregion
        /// <summary> 
        /// 同步GameObject删除， UI树变化需同步事件注册状态 
        /// </summary>
        protected override void OnDestroy()
        {
            RemoveAllListeners();
            base.OnDestroy();
        }

        /// <summary>
        /// Unlike Press, this raises the event even when the object is inactive or not
        /// interactable.
        /// </summary>
        void IUIClickable.ManualInvoke()
        {
            _events.Invoke(this.name);
        }
        #region IUIElement

        String IUIElement.name
        {
            get
            { return base.name; }
        }
        Transform IUIElement.transform
        {
            get
            { return base.transform; }
        }
        #endregion
    }
}
