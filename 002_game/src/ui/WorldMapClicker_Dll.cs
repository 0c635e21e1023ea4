using System;
using pure.ui;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events;
using pure.utils.events.simple;
using XLua;

namespace game.ui
{
    [ExecuteInEditMode]
    public abstract partial class WorldMapClicker_Dll : UIBehaviour, IUIClickable,IEventDispatcher<string>
    {
        [SerializeField]private MapUnitDll_Place[] _places;
        protected override void OnEnable()
        {
            if (_places != null)
                for (int i = 0; i < _places.Length; i++)
                    _places[i].AddListener(on_click);
        }

        #region IEventDispatcher<string>
        private SimpleEvent<string> _events = new SimpleEvent<string>();
        public void RemoveAllListeners() { _events.RemoveAllListeners(); }
        public void AddListener(Action<string> action)
        {
            _events.AddListener(action);
        }
        public void AddListener(LuaFunction call) { _events.AddListener(call.Cast<Action<string>>()); }
        public void RemoveListener(LuaFunction call) { _events.RemoveListener(call.Cast<Action<string>>()); }
        public void RemoveListener(Action<string> action)
        {
            _events.RemoveListener(action);
        }
        #endregion

        protected override void OnDestroy()
        {
            RemoveAllListeners();
            base.OnDestroy();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_places != null)
                for (int i = 0; i < _places.Length; i++)
                    _places[i].RemoveListener(on_click);
        }

        void IUIClickable.ManualInvoke()
        {
            _events.Invoke(name);
        }
    }
}
