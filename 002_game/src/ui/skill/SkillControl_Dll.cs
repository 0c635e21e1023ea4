/*
 * A skill button that passes pointer events to one of two triggers, chosen by the locate mode.
 * ManualLocate uses the joystick, and any other mode uses the presser. Values arrive through the
 * IValueField interfaces: a LuaStruct sets the slot, an int sets the mode, and a bool sets
 * availability and toggles the slot on the followed entity. The event listener interfaces are
 * empty.
 */
namespace game.ui.skill
{
    using System;

    using game.ai.entity;
    using game.ai.machine.vo;
    using game.manager;

    using pure.lua;
    using pure.ui;
    using pure.utils.debug;
    using pure.utils.memory;

    using UnityEngine;
    using UnityEngine.EventSystems;

    using XLua;

    public abstract class SkillControl_Dll : UIBehaviour, IUIElement, IValueField<LuaStruct<int, float>>, IValueField<bool>, IValueField<int>, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IDragHandler, IPointerExitHandler, IUIPressable, pure.utils.events.simple.IEventDispatcher<string, bool>, pure.utils.events.simple.IEventInvoker, ILuaEvent
    {
        protected SkillControl_Dll()
        {
        }
        private SkillLocateMode _mode;

        public SkillTriggerJoystick_Dll joystick;

        public SkillTriggerNormal_Dll presser;

        private SkillTriggerBase _trigger;

        internal int slot
        {
            get;
            private set;
        }

        internal bool available
        {
            get;
            private set;
        }

        /// <summary>
        /// Each trigger gets a back reference to this control; a missing one is skipped.
        /// </summary>
        protected override void Awake()
        {
            if ((bool)joystick) joystick.set_control(this);
            if ((bool)presser) presser.set_control(this);
        }

        /// <summary>
        /// Both triggers are hidden first. Because OnDisable cleared _trigger, reset_trigger always
        /// sees a change here and reactivates the trigger for the current mode.
        /// </summary>
        protected override void OnEnable()
        {
            set_active(joystick, false);
            set_active(presser, false);
            this.reset_trigger();
        }

        private static void set_active(Component c, bool val)
        {
            if (!c) return;
            GameObjectUtils.SetActive(c.gameObject, val);
        }

        /// <summary>
        /// Returns early when the target is unchanged, so repeated calls do not toggle objects.
        /// Otherwise it hides the old trigger and shows the new one; a null target leaves none
        /// active.
        /// </summary>
        private void reset_trigger()
        {
            SkillTriggerBase target;
            if (this._mode == SkillLocateMode.ManualLocate)
            {
                target = this.joystick;
            }
            else
            {
                target = this.presser;
            }
            if (target == this._trigger) return;

            if (this._trigger)
            {
                set_active(this._trigger, false);
            }

            this._trigger = target;

            if (this._trigger)
            {
                set_active(this._trigger, true);
            }
        }

        /// <summary>
        /// Clearing _trigger makes the next OnEnable reactivate it. The slot is switched off on the
        /// followed entity when there is one.
        /// </summary>
        protected override void OnDisable()
        {
            this._trigger = null;
            IModelEntity modelEntity = SceneCenter.followTarget as IModelEntity;
            if (modelEntity != null)
            {
                modelEntity.operation.SetSlotActive(this.slot, false);
            }
        }

        /// <summary>
        /// Only value0 is used as the slot; the float part is ignored.
        /// </summary>
        void IValueField<LuaStruct<int, float>>.SetValue(LuaStruct<int, float> val)
        {
            this.slot = val.value0;
        }

        /// <summary>
        /// Always returns a default struct, not the stored slot.
        /// </summary>
        LuaStruct<int, float> IValueField<LuaStruct<int, float>>.GetValue()
        {
            return default(LuaStruct<int, float>);
        }

        /// <summary>
        /// The int is cast to SkillLocateMode without a range check. The trigger swaps only when
        /// the value actually changes.
        /// </summary>
        void IValueField<int>.SetValue(int val)
        {
            if ((int)this._mode == val) return;
            this._mode = (SkillLocateMode)val;
            this.reset_trigger();
        }

        int IValueField<int>.GetValue()
        {
            return (int)this._mode;
        }

        /// <summary>
        /// available is stored even when there is no followed entity; the slot is pushed to the
        /// entity only when one exists.
        /// </summary>
        void IValueField<bool>.SetValue(bool val)
        {
            this.available = val;
            IModelEntity modelEntity = SceneCenter.followTarget as IModelEntity;
            if (modelEntity != null)
            {
                modelEntity.operation.SetSlotActive(this.slot, val);
            }
        }

        bool IValueField<bool>.GetValue()
        {
            return this.available;
        }

        /// <summary>
        /// Pointer events are dropped while no trigger is active, for example between OnDisable and
        /// OnEnable.
        /// </summary>
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if ((bool)this._trigger) this._trigger.OnPointerDown(eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if ((bool)this._trigger) this._trigger.OnPointerUp(eventData);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if ((bool)this._trigger) this._trigger.OnDrag(eventData);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if ((bool)this._trigger) this._trigger.OnPointerExit(eventData);
        }

        /// <summary>
        /// The listener methods accept registrations but store nothing, so no listener is ever
        /// called.
        /// </summary>
        void pure.utils.events.simple.IEventInvoker.RemoveAllListeners()
        {
        }

        void pure.utils.events.simple.IEventDispatcher<string,bool>.AddListener(Action<string,bool> action)
        {
        }

        void pure.utils.events.simple.IEventDispatcher<string,bool>.RemoveListener(Action<string,bool> action)
        {
        }

        void ILuaEvent.AddListener(LuaFunction call)
        {
        }

        void ILuaEvent.RemoveListener(LuaFunction call)
        {
        }

        void IUIPressable.ManualInvoke(bool on)
        {
            if ((bool)this._trigger) this._trigger.OnManualTrigger(on);
        }
    }
}
