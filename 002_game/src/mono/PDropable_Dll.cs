/*
 * Makes a UI element a drop target that forwards drag notifications to C# or Lua listeners.
 * SetWorker registers it with a PDragManager_Dll together with a predicate. The manager then asks
 * CanDropTo when the element is hit and calls ProcessDrag with DropEnter, DropOut or Dropped,
 * which reaches listeners keyed by the GameObject name. OnDestroy unregisters it from its manager.
 */
using System;
using pure.ui;
using pure.utils.events;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using game.manager;
using XLua;

namespace game.mono {
    [LuaCallCSharp( GenFlag.No )]
    public abstract class PDropable_Dll : UIBehaviour, IUIDropable,
                                       IEventDispatcher<string, DragData, DropStatus>,
                                       IEventInvoker, ILuaEvent,
                                       IUIElement {
        public object data { get; set; }

        private PDragManager_Dll _manager;
        private SimpleEvent<string, DragData, DropStatus> _events = new SimpleEvent<string, DragData, DropStatus>();
        private Predicate<DragData> _predict;
        public void ProcessDrag( DragData d, DropStatus st ) {
            // Every status goes to the same listeners; they tell enter, out and dropped apart by
            // the DropStatus argument.
            _events.Invoke( name, d, st );
        }

        public void SetManager( PDragManager_Dll val ) {
        }

        public void RemoveAllListeners() {
            _events.RemoveAllListeners();
        }

        public void AddListener( Action<string, DragData, DropStatus> action ) {
            _events.AddListener( action );
        }

        public void RemoveListener( Action<string, DragData, DropStatus> action ) {
            _events.RemoveListener( action );
        }
        public void AddListener(XLua.LuaFunction call) {
            _events.AddListener(call.Cast<Action<string, DragData, DropStatus>>());
        }

        public void RemoveListener(XLua.LuaFunction call)
        {
            _events.RemoveListener(call.Cast<Action<string, DragData, DropStatus>>());
        }


        void IUIDropable.SetWorker(PDragManager_Dll val, Predicate<DragData> predict) {
            // Calling again with the same manager returns here, so the predicate given in that
            // call is not stored.
            if (_manager == val) return;
            // Moves the registration: off the old manager first, then onto the new one; passing
            // null only unregisters.
            if (_manager)
            {
                _manager.RemoveDrop(this);
            }
            _manager = val;
            if (_manager)
            {
                _manager.AddDrop(this);
            }
            _predict = predict;
        }

        public bool CanDropTo(DragData d) {
            // False while unregistered or without a predicate, so the manager skips this target.
            return _manager && _predict != null && _predict( d );
        }

        GameObject IUIDropable.gameObject => gameObject;
        string IUIElement.name => name;
        Transform IUIElement.transform => transform;

        protected override void OnDestroy() {
            // Unregistering stops the manager from matching raycast hits against a destroyed
            // dropper.
            if (_manager)
            {
                _manager.RemoveDrop(this);
                _manager = null;
            }
            RemoveAllListeners();
            base.OnDestroy();
        }
    }
}
