/*
 * Fires two listener lists from one GameObject: C# or Lua callbacks that receive the GameObject's
 * name, and an inspector-assigned UnityEvent. Execute fires both, name listeners first, while
 * ManualInvoke fires only the name listeners.
 */
using pure.ui;
using UnityEngine;
using UnityEngine.Events;
using pure.utils.events.simple;

namespace dl.UI
{
    [XLua.LuaCallCSharp]
    public class EventGroup : MonoBehaviour, ILuaEvent
    {
        public UnityEvent _unityEvents;
        private SimpleEvent<string> _events = new SimpleEvent<string>();

        public void Execute()
        {
            _events.Invoke(name);
            _unityEvents.Invoke();
        }

        /// <summary>
        /// Clears only the name listeners; handlers wired into _unityEvents stay attached.
        /// </summary>
        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        /// <summary>
        /// The Lua function is converted to an Action&lt;string&gt;, so it receives the GameObject
        /// name as its single argument.
        /// </summary>
        public void AddListener(XLua.LuaFunction call)
        {
            _events.AddListener(call.Cast<System.Action<string>>());
        }

        public void RemoveListener(XLua.LuaFunction call)
        {
            _events.RemoveListener(call.Cast<System.Action<string>>());
        }

        public void AddListener(System.Action<string> action)
        {
            _events.AddListener(action);
        }
        
        public void RemoveListener(System.Action<string> action)
        {
            _events.RemoveListener(action);
        }

        public void ManualInvoke()
        {
            _events.Invoke(name);
        }
    }
}
