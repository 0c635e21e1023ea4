/*
 * Selectable button that reports pointer press, pointer release and click to the listeners of one
 * click event, tagged with a ButtonStatus. A left-button press plays the sound and raises Press,
 * and a release raises Release; both check only IsActive. Click and submit raise Click only while
 * active and interactable.
 */
using pure.utils.events.simple;
using pure.utils.input;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace pure.ui
{
    [LuaCallCSharp]
    public abstract class PButton_Dll : Selectable, IPointerClickHandler, ISubmitHandler
    {
        /// <summary>
        /// One event carries all three statuses, so listeners must switch on the ButtonStatus they
        /// receive.
        /// </summary>
        public SimpleEvent<ButtonStatus> click { get; } = new SimpleEvent<ButtonStatus>();
        public AudioSource sound;
        void on_click()
        {
            if (!IsActive() || !IsInteractable())
                return;
            click.Invoke(ButtonStatus.Click);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // Unlike on_click, this checks only IsActive, so the sound and Press also occur while
            // the button is not interactable.
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left)
                return;
            play_sound(eventData);
            click.Invoke(ButtonStatus.Press);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left)
                return;

            click.Invoke(ButtonStatus.Release);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left)
                return;
            on_click();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            // Submit raises Click first, then shows the pressed state without instant transition
            // when active and interactable.
            on_click();

            if (!IsActive() || !IsInteractable())
                return;

            DoStateTransition(SelectionState.Pressed, false);
        }
        private void play_sound(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            UIManager.PlaySound(sound);
        } 
        public LangImage_Dll lang;
        public PText_Dll text;
    }
}
