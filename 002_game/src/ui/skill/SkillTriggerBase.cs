/*
 * Base for skill buttons: links a trigger to its SkillControl_Dll and to the input channel of the
 * entity the scene follows, and defines empty pointer handlers that each trigger type overrides.
 */
using System;
using game.ai;
using game.ai.entity;
using game.mono;
using pure.utils.events;
using pure.utils.input;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace game.ui.skill {
    public abstract class SkillTriggerBase : UIBehaviour {
        SkillControl_Dll _ctrl;
        internal bool available {
            get {
                // False until set_control supplies a control; slot likewise falls back to 0.
                return _ctrl && _ctrl.available;
            }
        }
        internal int slot {
            get {
                return _ctrl ? _ctrl.slot : 0;
            }
        }
        internal void set_control( SkillControl_Dll ctrl ) {
            _ctrl = ctrl;
        }
        protected static game.ai.entity.IAuxIO get_io() {
            // Null when the followed target is not an IModelEntity, so subclasses must check the
            // result.
            var c = game.manager.SceneCenter.followTarget as game.ai.entity.IModelEntity;
            return c != null ? c.io : null;
        }
        protected internal virtual void OnPointerDown( PointerEventData eventData ) {
        }
        protected internal virtual void OnPointerUp( PointerEventData eventData ) {
        }
        protected internal virtual void OnDrag( PointerEventData eventData ) {
        }
        protected internal virtual void OnPointerExit( PointerEventData eventData ) {
        }
        protected internal virtual void OnManualTrigger( bool on ) {
        }
    }
}
