/*
 * Skill button that fires while held. Pressing registers this trigger with the player's IAuxIO
 * heap, and every Tick while pressed sets a Fire operation aimed 5 units ahead of the entity.
 * Releasing or leaving the button stops firing, and OnManualTrigger lets code start it without a
 * pointer.
 */
using pure.ticker;
using pure.ui;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using game.ai.entity;
using pure.utils.input;

namespace game.ui.skill {
    public abstract class SkillTriggerNormal_Dll : SkillTriggerBase, IJoystick, ITicker {
        bool _press;
        IAuxIO _io;

        protected override void OnDisable() {
            if( _io != null ) {
                _io.heap.Remove( this );
            }
        }

        protected internal override void OnPointerDown( PointerEventData eventData ) {
            // An unavailable skill does not start firing, but the trigger is still registered with
            // the heap.
            _press = available;
            _io = get_io();
            if( _io != null ) {
                _io.heap.Add( this );
            }
        }

        protected internal override void OnPointerUp( PointerEventData eventData ) {
            // Stops firing but stays in the heap until disable or OnManualTrigger(false).
            _press = false;
        }

        protected internal override void OnPointerExit( PointerEventData eventData )
        {
            _press = false;
        }

        void ITicker.Tick( double now ) {
            if( !_press ) return;
            if( _io == null ) return;
            var en = _io.entity;
            // Aim point: forward rotated by the entity's orientation, 5 units from its position.
            Vector3 worldPosition = en.position + VectorMath.Rotate( Vector3.forward, en.orientation ) * 5f;
            en.operation.Set( OperationCode.Fire, new OperationVO {
                opcode = OperationCode.Fire, io = IOAction.Hold, world = worldPosition, slot = slot
            } );
        }

        protected internal override void OnManualTrigger( bool on ) {
            if( on )
            {
                _io = get_io();
                // A manual start skips the available check.
                _press = true;
                if (_io != null)
                {
                    _io.heap.Add(this);
                }
            }
            else
            {
                if (_io != null)
                {
                    _io.heap.Remove(this);
                }
            }
        }
    }
}
